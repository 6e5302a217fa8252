/*
 * Moves the object along local z at moveSpeed per second. Awake places it at minZ, and it jumps
 * back to minZ once it reaches maxZ.
 */
using UnityEngine;

public class testDummyMove : MonoBehaviour {

	/**
	 * Dummy move.
	 * move along z so the better_character won't be sleeping if he stays in one spot and idle for so long.
	 */

	[SerializeField] float moveSpeed;
	[SerializeField] float minZ;
	[SerializeField] float maxZ;
	

	// Use this for initialization
	void Awake ()
	{
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, minZ);
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, transform.localPosition.z + (Time.deltaTime * moveSpeed));

		// The reset drops any overshoot past maxZ, so each lap restarts exactly at minZ.
		if (transform.localPosition.z >= maxZ)
			transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, minZ);
	}
}
