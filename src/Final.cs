/*
 * Runs the ending sequence. Start fades out the level music and adds a slow transition; its
 * middle-state callback clears the level and field, removes the sky, plays the final theme and
 * arms a timer. Eleven seconds later the particle emitter starts, and Update walks a schedule of
 * particle speeds while a title logo fades in and out on its own clock. When the schedule reaches
 * its end marker and the music has stopped, or when Escape is held, ToMainMenu runs a second
 * transition back to the menu and removes this component.
 */
using UnityEngine;

public class Final : MonoBehaviour {
	/// <summary>
	/// Each entry holds its velocity along local z for its duration in seconds; the last entry,
	/// with duration 0 and velocity −1, marks the end and stops emission.
	/// </summary>
	private readonly ParticleVelocity[] _particleVelocities = {
		new ParticleVelocity { Duration = 10f, Velocity = 2f },
		new ParticleVelocity { Duration = 15f, Velocity = 3f },
		new ParticleVelocity { Duration = 20f, Velocity = 4f },
		new ParticleVelocity { Duration = 35f, Velocity = 5f },
		new ParticleVelocity { Duration = 15f, Velocity = 10f },
		new ParticleVelocity { Duration = 3f, Velocity = 7f },
		new ParticleVelocity { Duration = 10f, Velocity = 3f },
		new ParticleVelocity { Duration = 20f, Velocity = 5f },
		new ParticleVelocity { Duration = 20f, Velocity = 6f },
		new ParticleVelocity { Duration = 20f, Velocity = 1f },
		new ParticleVelocity { Duration = 15f, Velocity = 10f },
		new ParticleVelocity { Duration = 13f, Velocity = 15f },
		new ParticleVelocity { Duration = 15f, Velocity = 20f},
		new ParticleVelocity {Duration = 0f, Velocity = -1f },
	};
			
	private ParticleEmitter _particleEmitter;
	private float _particleVelocityTimer;
	private int _currentParticleVelocity;
	/// <summary>
	/// A negative value means particles are not scheduled yet; the transition's middle-state
	/// callback sets it to 0.
	/// </summary>
	private float _particlesStartTimer = -1f;
	private bool _checkToMainMenuEvent;

	private GUISkin _skin;
	private GUIStyle _titleLabelStyle;
	private float _logoTimer;
	private float _logoAlpha;
	
	private struct ParticleVelocity {
		public float Duration { get; set; }
		public float Velocity { get; set; }
	} 
		
	void Start() {
		Game game = GameObject.Find ("Game").GetComponent<Game>();
		GameField field = GameObject.Find ("Game field").GetComponent<GameField>();
		
		TransitionUI transition = Camera.mainCamera.gameObject.AddComponent<TransitionUI>();
		
		Transform mainMenuParticlesTransform = transform.FindChild("Main menu camera particles");
		LevelMusic musicScript = Camera.mainCamera.gameObject.GetComponent<LevelMusic>();
		
		if (musicScript != null) {
			musicScript.FadeOutAndDestroy(3.0f);
		}
		
		InitSkin();
		
		_particleEmitter = mainMenuParticlesTransform.GetComponent<ParticleEmitter>();
		
		transition.FirstPartSpeed = transition.SecondPartSpeed = 0.1f;
		transition.Alpha = 0f;
		transition.MiddleStateCallback = () => {
			game.Cleanup();
			field.Cleanup();
			RenderSettings.skybox = null;
			
			Camera.mainCamera.audio.clip = (AudioClip) Resources.Load("Final theme");
			Camera.mainCamera.audio.volume = 1f;
			Camera.mainCamera.audio.Play();
			
			_particlesStartTimer = 0f;
		};
		transition.EndCallback = () => {
		};
	}
	
	private void InitSkin() {
		_skin = GameObject.Find("Game").GetComponent<Game>().Skin;		
		_titleLabelStyle = _skin.GetStyle("Main menu title");
	}
	
	void Update() {
		StartParticlesIfNeeded();
		UpdateParticleVelocity();
		UpdateLogo();
		
		// && binds tighter than ||, so Escape always leaves, while the music check counts only
		// after the schedule has ended.
		if (!Camera.mainCamera.audio.isPlaying && _checkToMainMenuEvent || Input.GetKey(KeyCode.Escape)) {
			ToMainMenu();
		}
	}
	
	void OnGUI() {
		GUI.skin = _skin;
		Color oldColor = GUI.color;
		
		float x = _titleLabelStyle.CalcSize(new GUIContent("uncopy")).x; 
		Rect pos = new Rect(Screen.width / 2 - x / 2f, Screen.height / 2 - 35, x, 70);
		
		GUI.color = new Color(1f, 1f, 1f, _logoAlpha);
		GUI.Label(pos, "uncopy", _titleLabelStyle);
		
		GUI.color = oldColor;
	}
	
	private void StartParticlesIfNeeded() {
		const float particlesStartDelay = 6f + 5f;
		
		// The timer ticks only between arming and reaching the delay, so the emitter is enabled
		// once.
		if (_particlesStartTimer < 0f || _particlesStartTimer >= particlesStartDelay) {
			return;
		}
		
		_particlesStartTimer += Time.deltaTime;
		
		if (_particlesStartTimer >= particlesStartDelay) {
			_particleEmitter.enabled = true;
			_particleVelocityTimer = 0f;
		}
	}
	
	private void UpdateParticleVelocity() {
		if (!_particleEmitter.enabled) {
			return;
		}
		
		// Once the end marker is the current entry, nothing more is updated.
		if(_currentParticleVelocity == _particleVelocities.Length - 1) {
			return;
		}
		
		_particleVelocityTimer += Time.deltaTime;
		// Example: after the first 10 seconds at speed 2, the index moves to 1 and speed 3 is
		// applied in the same frame.
		if (_particleVelocityTimer > _particleVelocities[_currentParticleVelocity].Duration) {
			_currentParticleVelocity++;
			_particleVelocityTimer = 0f;
		}
		
		// This is reached when the second-to-last entry expires; on the next frame the early
		// return above stops further updates.
		if (Mathf.Approximately(_particleVelocities[_currentParticleVelocity].Duration, 0f)
			&& Mathf.Approximately(_particleVelocities[_currentParticleVelocity].Velocity, -1f)) {
			_particleEmitter.emit = false;
			_checkToMainMenuEvent = true;
		} else {		
			_particleEmitter.localVelocity = new Vector3(0f, 0f, _particleVelocities[_currentParticleVelocity].Velocity);
		}
	}
	
	private void UpdateLogo() {
		// Timeline: nothing for the first 5 seconds, then a fade in at 0.2 per second until 13
		// (full at 10), a fade out reaching zero by 18, and no updates from 30 on.
		const float totalTimer = 5f + 8f;
		if (_logoTimer >= 30f) {
			return;
		}
		
		_logoTimer += Time.deltaTime;
		
		if (_logoTimer >= 5f && _logoTimer < totalTimer) {
			_logoAlpha += 0.2f * Time.deltaTime;
			_logoAlpha = Mathf.Min(1f, _logoAlpha);
		} else if (_logoTimer >= totalTimer) {
			_logoAlpha -= 0.2f * Time.deltaTime;
			_logoAlpha = Mathf.Max(0f, _logoAlpha);
		}

	}
	
	private void ToMainMenu() {
		_particleEmitter.ClearParticles();
		UITools.DestroyFlapPlane();
		
		TransitionUI transition = Camera.mainCamera.gameObject.AddComponent<TransitionUI>();
		transition.FirstPartSpeed = 1f;
		transition.SecondPartSpeed = 0.25f;
		transition.Alpha = 0.7f;
		transition.MiddleStateCallback = () => { 
			GameObject.Find("Game").GetComponent<Game>().ToMainMenu();
		};
		transition.EndCallback = () => {
			Camera.mainCamera.gameObject.AddComponent<MainMenuUI>();
			Camera.mainCamera.gameObject.AddComponent<MainMenu>();
		};
		
		Camera.mainCamera.audio.Stop();
		Destroy(this);
		_checkToMainMenuEvent = false;
	}
}
