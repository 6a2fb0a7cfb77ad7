/*
 * Slides a position from the second constructor argument to the first. Progress, also returned as
 * Alpha, rises by each delta up to at most 1.
 */
using UnityEngine;

public class UISlider {
	private readonly Vector2 _to;
	private readonly Vector2 _from;
	private float _progress;
	
	public UISlider(Vector2 to, Vector2 from) {
		_to = to;
		_from = from;
	}
	
	public Vector2 Pos {
		get { return Vector2.Lerp(_from, _to, _progress); }
	}
	
	public float Alpha {
		get { return _progress; }
	}
	
	public void Update(float delta) {
		_progress = Mathf.Min(1f, _progress + delta);
	}
}
