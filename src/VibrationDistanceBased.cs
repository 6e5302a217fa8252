/*
 * Starts the vibration chain once each time the object, measured from the player along Z, moves
 * from beyond 150 units to within them.
 */
using UnityEngine;

public class VibrationDistanceBased : MonoBehaviour
{
    Transform player;
    /// <summary>
    /// Starts far above the threshold so the first step can trigger if the object is already in
    /// range.
    /// </summary>
    float lastDistance=99999;
    float activateDistance = 150f;

    void Awake()
    {
    }

    void FixedUpdate()
    {
        float distance = transform.position.z - GameManager.Player.transform.position.z;
        if (lastDistance > activateDistance && distance <= activateDistance)
            StartCoroutine(VibrationManager.PlayChain());

        lastDistance = distance;
    }
}
