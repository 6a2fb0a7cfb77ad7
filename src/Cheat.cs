/*
 * Collects typed characters and unlocks every level when the buffer exactly equals a fixed
 * sequence; half a second without a key clears the buffer.
 */
using UnityEngine;
using System.Text;

public class Cheat : MonoBehaviour {
	private const float MaxTimeBetweenKeys = 0.5f;
	
	private StringBuilder _command = new StringBuilder();
	private float _timeSinceLastKey = 0f;
	
	
	void Update() {
		_timeSinceLastKey += Time.deltaTime;
		if (_timeSinceLastKey >= MaxTimeBetweenKeys) {
			_command.Remove(0, _command.Length);
			_timeSinceLastKey = 0f;
			return;
		}
		
		string input = Input.inputString;
		if (input.Length > 0) {
			_command.Append(input);
			_timeSinceLastKey = 0f;
		}
		
		TryOpenAllLevels();
	}
	
	private void TryOpenAllLevels() {
		const string SequenceText = "openamerica";
				
		if (_command.Length < SequenceText.Length) {
			return;
		}
		
		// The whole buffer must match, so a stray key typed before the sequence blocks a match
		// until a pause resets the buffer.
		if (_command.ToString() == SequenceText) {
			GameObject.Find("Game").GetComponent<Game>().OpenAllLevels();
		}
	}
}
