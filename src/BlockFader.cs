/*
 * Sends a block drifting away from the camera while it tumbles, and destroys it after ten minutes;
 * Start first removes the bobbing and shaking components so they stop overwriting its transform
 * each frame.
 */
using UnityEngine;

public class BlockFader : MonoBehaviour {
	private const float MaxTimeBeforeDisappear = 600f;
	
	private float _time;
	private float _translationSpeed;
	private float _rotationSpeed;
	private Vector3 _rotAxis;
	private Vector3 _translationDirection;
	
	// Use this for initialization
	void Start () {
		Destroy(gameObject.GetComponent<Floater>());
		Destroy(gameObject.GetComponent<BlockShaker>());
		
		Game game = GameObject.Find("Game").GetComponent<Game>();
		
		// Each axis component lies in [1, 2) before normalizing, so the spin axis always points
		// into the positive octant.
		_rotAxis.x = 1f + (float) game.Rnd.NextDouble();
		_rotAxis.y = 1f + (float) game.Rnd.NextDouble();
		_rotAxis.z = 1f + (float) game.Rnd.NextDouble();
		
		_rotAxis.Normalize();
		_translationDirection = (transform.position - Camera.mainCamera.transform.position).normalized;
		// Speed lies in [1, 11) units per second.
		_translationSpeed = 1f + 10f * (float) game.Rnd.NextDouble();
		_rotationSpeed = (float) game.Rnd.NextDouble();
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += _translationDirection * _translationSpeed * Time.deltaTime;
		
		transform.RotateAroundLocal(_rotAxis, Time.deltaTime * _rotationSpeed);
		
		_time += Time.deltaTime;
		if (_time >= MaxTimeBeforeDisappear) {
			Destroy(gameObject);
		}
	}
}
