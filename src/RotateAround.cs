/*
 * Spins the object about its vertical axis, only while the game is playing.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{
	
	public float speed = 2f;
	
	void Update ()
	{
        if (GameManager.CurrentState == GameManager.GameState.Playing)
        {
            // Turns by speed degrees each frame, so speed depends on frame rate.
            transform.RotateAround(transform.position,Vector3.up,speed);
        }
	}
}
