/*
 * Helpers for the UI components: a hidden plane that blocks item picking, made and removed by
 * name, and black screen shading that restores GUI.color afterwards.
 */
using UnityEngine;

public static class UITools {
	private const string FlapPlaneName = "Flap plane";
	
	// An invisible plane just in front of the camera: the field's ray hits it, so no item can be picked.
	public static void CreateFlapPlane() {
		GameObject plane = GameObject.CreatePrimitive(PrimitiveType.Plane);
		plane.name = FlapPlaneName;
		plane.renderer.enabled = false;
		plane.transform.parent = Camera.mainCamera.transform;
		plane.transform.localPosition = new Vector3(0f, 0f, 1f);
		plane.transform.localRotation = Quaternion.identity;
		// A quarter turn about local left stands the flat plane upright across the camera's view,
		// one unit ahead.
		plane.transform.RotateAroundLocal(Vector3.left, 0.5f * Mathf.PI);
	}
	
	public static void DestroyFlapPlane() {
		Object.DestroyImmediate(GameObject.Find(FlapPlaneName));
	}
	
	public static void ShadeScreen(float alpha) {
		Shade(new Rect(0f, 0f, Screen.width, Screen.height), alpha);
	}
	
	public static void ShadeCenter(float alpha) {
		// A full-width band 200 tall through the vertical centre.
		Shade(new Rect(0f, Screen.height / 2f - 100f, Screen.width, 200f), alpha);
	}
	
	private static void Shade(Rect rect, float alpha) {
		Color c = GUI.color;
		GUI.color = new Color(0f, 0f, 0f, alpha);
		GUI.DrawTexture(rect, Texture2D.whiteTexture);
		GUI.color = c;
	}
}
