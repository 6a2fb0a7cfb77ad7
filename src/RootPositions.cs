using UnityEngine;

public class RootPositions : MonoBehaviour {
	// The prefab is made anew for each level, so the turn is kept from level to level.
	private static int _next;
	
	public void GetNext(out Vector3 position, out Quaternion rotation) {
		Transform root = transform.GetChild(_next++ % transform.GetChildCount());
		position = root.position;
		rotation = root.rotation;
	}
}
