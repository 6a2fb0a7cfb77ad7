/*
 * Places a camera facing the game field so the field's larger side fits the 60-degree vertical
 * view, then detaches the camera while it keeps that world pose.
 */
using UnityEngine;

public static class CameraExtensions {
	public static void FaceToField(this Camera cam) {
		const float fov = 60f;
		const float degToRad = Mathf.PI / 180f;
		cam.fov = fov;
		
		GameField field = GameObject.Find ("Game field").GetComponent<GameField>();
		float fieldHeight = field.ItemHeight * field.FieldHeight;
		float fieldWidth = field.ItemWidth * field.FieldWidth;
		float maxDimension = Mathf.Max(fieldHeight, fieldWidth);
		
		// Visible height at distance d is 2·d·tan(fov/2); for a largest side of 10, d ≈ 10 / 1.155
		// ≈ 8.66.
		float distance = maxDimension / (2f * Mathf.Tan(degToRad*fov / 2f));
		
		cam.transform.parent = field.gameObject.transform;
		cam.transform.localRotation = Quaternion.identity;
		
		// The final z is −distance − 5 + 4, one unit farther back than the fitting distance.
		Vector3 newPos = new Vector3((fieldWidth - field.ItemWidth) / 2f, (fieldHeight - field.ItemHeight) / 2f, -distance - 5f);
		Vector3 finalPos = new Vector3(newPos.x, newPos.y, newPos.z + 4f);
		cam.transform.localPosition = finalPos;
		
		cam.transform.parent = null;
		
	}
}
