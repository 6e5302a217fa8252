/*
 * Draws a blue sphere gizmo of radius 5 marking this spawn point.
 */
using UnityEngine;

public class EnergySpawnPoint : MonoBehaviour {

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.position, 5f);
    }
}
