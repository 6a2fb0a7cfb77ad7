/*
 * Wobbles a block around its start pose: a random axis and phase are picked once from the shared
 * game generator, and each frame they drive a small sine rotation and a vertical bob.
 */
using UnityEngine;

public class BlockShaker : MonoBehaviour {
	private const float MaxDeviation = 0.025f;
	private const float MaxAngle = 2f;
	
	private Vector3 _rotAxis;
	private float _startPhase;
	private Vector3 _startPosition;
	
	void Start() {
		System.Random rnd = GameObject.Find ("Game").GetComponent<Game>().Rnd;
		
		_rotAxis = new Vector3((float) rnd.NextDouble(), (float) rnd.NextDouble(), (float) rnd.NextDouble());
		_rotAxis.Normalize();
		
		_startPhase = 2f * Mathf.PI * (float) rnd.NextDouble();
		_startPosition = gameObject.transform.localPosition;
	}
	
	void Update() {
		// Angle and offset share one sine, so tilt and bob stay in step; the angle swings within
		// ±2 degrees and the offset within ±0.025 units.
		float angle = MaxAngle * Mathf.Sin(_startPhase + Time.time);
		float offset = MaxDeviation * Mathf.Sin(_startPhase + Time.time);
		
		
		gameObject.transform.localRotation = Quaternion.AngleAxis(angle, _rotAxis);
		gameObject.transform.localPosition = new Vector3(_startPosition.x, _startPosition.y + offset, _startPosition.z);
	}
}
