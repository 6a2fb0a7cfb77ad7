/*
 * Load rebuilds the whole scene and runs one frame. It registers placeholder assets with Player
 * and fetches the main menu skybox by name. It then creates the Game object, the game field, the
 * camera that carries the main menu, and the mouse light. RegisterAssets derives its names from
 * LevelStorage, one set per realm, so a new realm or item digit in the levels gets its own assets.
 */
using System.Linq;
using UnityEngine;

// The Unity player's part: the scene as the Unity scene held it, and blank placeholder assets.
public static class Scene {
	public static void Load() {
		Player.Clear();
		RegisterAssets();
		RenderSettings.skybox = (Material) Resources.Load("Main menu");
		
		var game = new GameObject("Game");
		// The menus find this object by the name Game to read Skin and Mute.
		game.AddComponent<Game>().Skin = new GUISkin();
		game.AddComponent<Cheat>();
		new GameObject("Game field").AddComponent<GameField>();
		
		var camera = new GameObject("Main camera");
		camera.transform.position = new Vector3(0f, 2f, -10f);
		camera.AddComponent<Camera>();
		// MainMenu and MainMenuUI reach the audio, animation and Rotator on this same object
		// through Camera.mainCamera.
		camera.AddComponent<AudioSource>();
		camera.AddComponent<Animation>();
		camera.AddComponent<Rotator>();
		camera.AddComponent<MainMenu>();
		camera.AddComponent<MainMenuUI>();
		Child(camera, "Main menu camera particles").AddComponent<ParticleEmitter>().enabled = false;
		
		new GameObject("Mouse light").AddComponent<Light>();
		Player.Frame();
	}
	
	private static void RegisterAssets() {
		string[] realms = LevelStorage.Levels.Select(l => l.RealmName).Distinct().ToArray();
		foreach (string realm in realms) {
			// Kinds are the realm's distinct level tokens other than - and *, plus Block. Meadow
			// gives 1, 2 and Block, so the assets are Meadow.Item.1, Meadow.Item.2 and
			// Meadow.Item.Block.
			string[] kinds = LevelStorage.Levels.Where(l => l.RealmName == realm)
				.SelectMany(l => l.Data).SelectMany(line => line.Split(' '))
				.Where(k => k != "-" && k != "*").Distinct().Concat(new[] { "Block" }).ToArray();
			foreach (string asset in kinds.Select(kind => realm + ".Item." + kind)) {
				var item = new GameObject(asset);
				// The box collider is what the physics raycast can hit.
				item.AddComponent<BoxCollider>();
				item.AddComponent<Renderer>().material = new Material(asset);
				Player.Register(asset, item);
			}
			
			var lights = new GameObject(realm + ".Lights");
			lights.AddComponent<Light>().intensity = 0.5f;
			Player.Register(realm + ".Lights", lights);
			Player.Register(realm + ".Skybox", new Material(realm + ".Skybox"));
			
			// RootPositions.GetNext walks these children with a static counter, so successive
			// calls alternate between Root 1 at the origin and Root 2 at (40, 0, 20), turned 30
			// degrees.
			var roots = new GameObject(realm + ".RootPositions");
			roots.AddComponent<RootPositions>();
			Child(roots, "Root 1");
			Transform second = Child(roots, "Root 2").transform;
			second.position = new Vector3(40f, 0f, 20f);
			second.rotation = Quaternion.AngleAxis(30f, Vector3.up);
			Player.Register(realm + ".RootPositions", roots);
			
			for (int i = 1; i <= 2; i++) {
				string clip = "Music/" + realm + "/Background/" + realm + " theme " + i;
				// Each realm has two themes, 30 and 40 seconds long; for example,
				// Music/Cave/Background/Cave theme 2 lasts 40.
				Player.Register(clip, new AudioClip(realm + " theme " + i, 20f + 10f * i));
			}
		}
		// Only the first realm in the list gets an Environment asset.
		Player.Register(realms[0] + ".Environment", new GameObject(realms[0] + ".Environment"));
		
		var helper = new GameObject("Item helper");
		helper.AddComponent<ItemHelper>();
		Child(helper, "Left arrow").AddComponent<Renderer>().material = new Material("Arrow");
		Child(helper, "Right arrow").AddComponent<Renderer>().material = new Material("Arrow");
		Player.Register("Item helper", helper);
		
		var explosion = new GameObject("Item explosion");
		explosion.AddComponent<ParticleEmitter>();
		explosion.AddComponent<ItemExplosion>();
		Player.Register("Item explosion", explosion);
		
		Player.Register("Main menu", new Material("Main menu"));
		Player.Register("Main menu theme", new AudioClip("Main menu theme", 180f));
		Player.Register("Final theme", new AudioClip("Final theme", 150f));
	}
	
	private static GameObject Child(GameObject parent, string name) {
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
}
