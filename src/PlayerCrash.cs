/*
 * Crash marks the ship as crashed, hides its shadow, plays the explosion sound and vibration, and
 * raises GameManager.OnCrash. With explosion set it also spawns one particle burst per ship color
 * and deactivates the ship; the energy-empty path passes false and leaves the ship active.
 * PlayerControl feeds it the current model through SetShipParticlesColor and ConnectShipPosition,
 * and Resurrect clears the flag.
 */
using UnityEngine;

public class PlayerCrash : MonoBehaviour
{
    public ParticleSystem collisionParticles;
    public Color[] shipColors;
    public ShipPosition shipPosition;
    public bool isCrashed;
    private float lastCrashFunctionCall;

    public void SetShipParticlesColor( GameObject shipModel)
    {
        shipColors = shipModel.GetComponent<ShipParticleColors>().particleColors;
    }


    public void ConnectShipPosition(GameObject shipModel)
    {
        shipPosition = shipModel.GetComponentInChildren<ShipPosition>();

    }

    public void Crash(Vector3 cameraPos, bool explosion)
    {
        isCrashed = true;

        Vector3 DistanceBetweenShipAndCamera = transform.position - cameraPos;

        // Halfway between ship and camera, that is (ship + camera) / 2.
        Vector3 explosionPos = transform.position - (DistanceBetweenShipAndCamera) / 2;
        shipPosition.DestroyShadow();

        if (explosion)
        {
            for (var i = 0; i < shipColors.Length; i++)
            {
                // The source prefab is tinted before each Instantiate so each clone carries one
                // color; each clone is destroyed after six seconds.
                collisionParticles.startColor = shipColors[i];

                Object explosionClone = Instantiate(collisionParticles.gameObject, explosionPos, Quaternion.identity);

                Destroy(explosionClone, 6f);
            }
        }
            

        SoundManager.PlaySfx(SoundManager.SoundEffects.EXPLOSION);
        VibrationManager.PlayExplosion();
        if(explosion)
           gameObject.SetActive(false);

        GameManager.OnCrash.Invoke();

        if (lastCrashFunctionCall + 2f < Time.time)
        {
            lastCrashFunctionCall = Time.time;
        }
       


    }


    void TurnOffPlayer()
    {
        gameObject.SetActive(false);
    }
  

    public void ActivateShadow()
    {
        shipPosition.ActivateShadow();

    }


    public void Resurrect()
    {
        isCrashed = false;
    }
}
