/*
 * Powerups on the PowerUp layer that enter this trigger are collected, widening the player's
 * pickup reach. Its x scale comes from the Magnet upgrade multiplier.
 */
using UnityEngine;

public class PickupMagnet : MonoBehaviour {

    private int powerupLayer;

    void Awake()
    {
        // The layer index is looked up once, so each trigger check is an integer comparison.
        powerupLayer = LayerMask.NameToLayer("PowerUp");
    }

    void OnTriggerEnter (Collider other) {
        if(other.gameObject.layer == powerupLayer) {
            PowerupCollectable powerupCollectable = other.GetComponent<Collider>().gameObject.GetComponent<PowerupCollectable>();
            if(powerupCollectable != null)
                powerupCollectable.OnCollected();
        }


	}
    public void setScale(float scale)
    {
        transform.localScale = new Vector3(PowerupManager.GetMultiplier(UpgradeEnum.Magnet), 1f, 1f);
    }
}
