/*
 * Spins the object about its local up axis at 0.05 radians a second.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
	private const float Speed = 0.05f;
	
	void Update() {
		transform.RotateAroundLocal(Vector3.up, Speed * Time.deltaTime);
	}
}
