/*
 * Bobs an object up and down around its starting local position with a random phase; the offset
 * follows a sine with a period of 2π seconds and an amplitude of MaxDeviation.
 */
using UnityEngine;

public class Floater : MonoBehaviour {
	private float _startPhase;
	private Vector3 _startPosition;
	
	public float MaxDeviation = 0.025f;
	
	void Start() {
		_startPhase = 2f * Mathf.PI * (float) GameObject.Find ("Game").GetComponent<Game>().Rnd.NextDouble();
		_startPosition = gameObject.transform.localPosition;
	}
	
	void Update() {
		float offset = MaxDeviation * Mathf.Sin(_startPhase + Time.time);
		gameObject.transform.localPosition = new Vector3(_startPosition.x, _startPosition.y + offset, _startPosition.z);
	}
}
