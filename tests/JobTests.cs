/*
 * Plays the game end to end through typed commands: clicks at fixed screen points, drags, key
 * presses, typed text and waits. It checks the printed screen (sky, music, lights, GUI calls,
 * visible renderers, particles), the profile file and a few live objects. Each test starts from a
 * fresh scene. A button constant names only a point, so what a click there does depends on the
 * screen showing: the same point may reset, go to the next level or resume.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests : GameTest {
	[Fact]
	public void StartShowsTheMainMenuWithItsMusic() {
		string screen = Start();
		foreach (string part in new[] { "label \"uncopy\"", "button \"Continue\"", "button \"Select level\"", "button \"Credits\"", "audio Main menu theme" }) {
			Assert.Contains(part, screen);
		}
	}

	[Fact]
	public void ContinueBuildsTheLastOpenLevel() {
		Start();
		// Continue with no profile opens the first level, and the wait lets it build before its
		// sky, lights, music, label and the item at (387, 322) are read.
		string screen = Run(ContinueButton, "wait 10");
		Assert.DoesNotContain("Main menu theme", screen);
		Assert.Contains("sky Meadow.Skybox", screen);
		Assert.Contains("light Meadow.Lights", screen);
		Assert.Contains("light Mouse light colour (1, 0.95, 0.8, 1) intensity 0.6", screen);
		Assert.Contains("audio Meadow theme", screen);
		Assert.Contains("label \"Realm: Green meadow\\nLevel 1\"", screen);
		Assert.Contains("button Pause button", screen);
		Assert.Contains("renderer Item[1:1] material Meadow.Item.1 at (387, 322)", screen);
		// The first level shows its hint about matching blocks once eight more seconds have
		// passed.
		Assert.Contains("label \"Move and place similar blocks together to destroy them\"", Run("wait 8"));
	}

	[Fact]
	public void PlaySlidesAnItemIntoFreeRoomAndAlikeItemsGo() {
		Start();
		Run(ContinueButton, "wait 9");
		// Hovering over the item shows its left arrow, and moving the pointer to an empty point
		// hides every arrow.
		Assert.Contains("renderer Left arrow", Run("move 387 322"));
		Assert.DoesNotContain("arrow", Run("move 512 600"));

		// A drag toward x 900 moves the item only through free room. That is one 125-pixel column,
		// from 387 to 512, so the item is renamed Item[1:2] and counts as one move.
		string screen = Run("drag 387 322 900 322");
		Assert.Contains("renderer Item[1:2] material Meadow.Item.1 at (512, 322)", screen);
		Assert.Equal(1, Find<GameField>("Game field").Moves);
		// By 0.3 s later the matched items are gone and the explosion copy made by ItemDestroyer,
		// named with "(Clone)", is in the scene.
		screen = Run("wait 0.3");
		Assert.DoesNotContain("Meadow.Item.1", screen);
		Assert.True(GameObject.Find("Item explosion(Clone)"));
	}

	[Fact]
	public void WinSavesProgressAndShowsLevelComplete() {
		Start();
		Run(ContinueButton, "wait 9");
		// The block's start point is kept to show that it moves more than one unit after the win.
		Transform block = GameObject.Find("Item[0:0]").transform;
		Vector3 start = block.position;
		string screen = WinFirstLevel();
		// Winning level one writes two lines to the profile: the hash for index 1 and the sound
		// flag False.
		Assert.Equal(Hash(1) + "\nFalse", File.ReadAllText(Profile));
		Assert.True((block.position - start).magnitude > 1f);
		foreach (string part in new[] { "Level complete!", "Reset button", "Level select button", "Main menu button", "Next button" }) {
			Assert.Contains(part, screen);
		}
	}

	[Fact]
	public void LevelCompleteResetsSelectsGoesNextAndToTheMainMenu() {
		Start();
		Run(ContinueButton, "wait 9");
		WinFirstLevel();
		// From the level-complete screen the left button opens level select on the current level,
		// and the corner button comes back.
		Assert.Contains("label \"You are on this level\"", Run(LeftButton, "wait 1"));
		Assert.Contains("label \"Level complete!\"", Run(CornerButton, "wait 0.1"));

		// The right button resets the level: it rebuilds and the first item is back in its place.
		string screen = Run(RightButton, "wait 9");
		Assert.DoesNotContain("Level complete!", screen);
		Assert.Contains("renderer Item[1:1] material Meadow.Item.1", screen);

		WinFirstLevel();
		// The centre button goes to the next level. The two drags then clear level 2, and the
		// corner button leads to the main menu.
		Assert.Contains("label \"Realm: Green meadow\\nLevel 2\"", Run(CenterButton, "wait 9"));
		Run("drag 351 277 458 277", "wait 2", "drag 351 384 566 384", "wait 4");
		screen = Run(CornerButton, "wait 9");
		Assert.Contains("button \"Continue\"", screen);
		Assert.Contains("audio Main menu theme", screen);
		Assert.Contains("sky Main menu", screen);
	}

	[Fact]
	public void PauseResumesTogglesSoundSelectsResetsAndLeaves() {
		Start();
		Run(ContinueButton, "wait 9");
		string screen = Run(PauseButton, "wait 0.1");
		foreach (string part in new[] { "label \"Pause\"", "Back button", "Reset button", "Level select button", "Main menu button", "Sound button" }) {
			Assert.Contains(part, screen);
		}
		// While the game is paused a drag leaves the item's name as Item[1:1], so the item did not
		// move, and the centre button resumes play.
		Assert.Contains("renderer Item[1:1]", Run("drag 387 322 512 322"));
		Assert.Contains("button Pause button", Run(CenterButton, "wait 0.1"));

		// On the pause screen the pause button's point toggles sound, and the profile's second
		// line becomes True.
		Run(PauseButton, "wait 0.1", PauseButton);
		Assert.EndsWith("\nTrue", File.ReadAllText(Profile));
		Assert.Contains("label \"You are on this level\"", Run(LeftButton, "wait 0.1"));
		Assert.Contains("label \"Pause\"", Run(CornerButton, "wait 0.1"));

		// After five seconds the right button resets the level, and 0.3 s in the level music plays
		// below full volume.
		screen = Run("wait 5", RightButton, "wait 0.3");
		Assert.Contains("audio Meadow theme", screen);
		Assert.DoesNotContain("volume 1 ", screen);
		screen = Run("wait 9");
		Assert.Contains("renderer Item[1:1] material Meadow.Item.1", screen);
		Assert.Contains("button Pause button", screen);

		// Leaving for the main menu keeps the mute flag, so its theme plays at volume 1 but muted.
		screen = Run(PauseButton, "wait 0.1", CornerButton, "wait 9");
		Assert.Contains("button \"Continue\"", screen);
		Assert.Contains("audio Main menu theme volume 1 mute True", screen);
	}

	[Fact]
	public void LevelSelectKeepsTheCounterWithinTheOpenLevels() {
		// Hash(2) opens three levels, so the counter starts at 3 with +1 disabled. Clicks at x
		// 588, 436, 384 and 640 give 3, 2, 1 and 3, and choosing 2 then starts Level 2.
		Start(Hash(2) + "\nFalse");
		Assert.Contains("button \"Continue\"", Run(SelectLevelButton, "wait 1", CornerButton, "wait 0.1"));
		string screen = Run(SelectLevelButton, "wait 1");
		Assert.Contains("label \"3\"", screen);
		Assert.Contains("button Level number +1 button disabled", screen);
		Assert.Contains("label \"3\"", Run("click 588 384", "wait 0.1"));
		Assert.Contains("label \"2\"", Run("click 436 384", "wait 0.1"));
		Assert.Contains("label \"1\"", Run("click 384 384", "wait 0.1"));
		Assert.Contains("label \"3\"", Run("click 640 384", "wait 0.1"));
		Run("click 436 384");

		screen = Run("click 512 436", "wait 9");
		Assert.Contains("label \"Realm: Green meadow\\nLevel 2\"", screen);
		Assert.DoesNotContain("Main menu theme", screen);
	}

	[Fact]
	public void CreditsShowTheirTextsInTurnUntilAClick() {
		Start();
		// The click at (512, 504) opens the credits. Their texts follow one another over time, and
		// any click returns to the menu.
		string screen = Run("click 512 504", "wait 7");
		Assert.Contains("label \"uncopy\"", screen);
		Assert.Contains("label \"Code\\nJordan Pike\"", screen);
		Assert.Contains("label \"Graphics\\nJordan Pike\"", Run("wait 18"));
		Assert.Contains("button \"Credits\"", Run("click 100 100", "wait 1"));
	}

	[Fact]
	public void FinishingTheLastLevelPlaysTheFinal() {
		// Hash(5) opens the last level, and two drags clear it. Twelve seconds on, the final shows
		// no sky, its own theme, a fully opaque title and no items, with the menu camera's
		// particles appearing later.
		Start(Hash(5) + "\nFalse");
		Run(ContinueButton, "wait 9", "drag 387 259 512 259", "wait 3", "drag 387 384 512 384");
		string screen = Run("wait 12");
		Assert.Contains("sky none", screen);
		Assert.Contains("audio Final theme", screen);
		Assert.Contains("label \"uncopy\" (482, 349, 60, 70) alpha 1", screen);
		Assert.DoesNotContain("renderer Item", screen);
		Assert.Contains("particles Main menu camera particles", Run("wait 12"));

		// Escape ends the final and returns to the main menu.
		screen = Run("key Escape", "wait 6");
		Assert.Contains("button \"Continue\"", screen);
		Assert.Contains("audio Main menu theme", screen);
	}

	[Fact]
	public void ProfileOpensTheLevelsBeforeItsOwn() {
		// Hash(2) with True marks levels 1 and 2 as reached, so Continue opens Level 3, muted, and
		// no hint appears.
		Start(Hash(2) + "\nTrue");
		Assert.Equal(new[] { 1, 1, 0 }, LevelStorage.Levels.Take(3).Select(l => l.Progress));
		string screen = Run(ContinueButton, "wait 10");
		Assert.Contains("Level 3", screen);
		Assert.Contains("mute True", screen);
		Assert.DoesNotContain("Move and place", Run("wait 8"));
	}

	[Fact]
	public void UnknownOrShortProfileStartsAtLevelOne() {
		// A first line that is not a known hash, or a profile without its second line, is ignored.
		foreach (string profile in new[] { "2\nFalse", Hash(2) }) {
			Start(profile);
			Assert.Contains("Level 1", Run(ContinueButton, "wait 9"));
		}
	}

	[Fact]
	public void CheatOpensEveryLevelOnlyWhenTypedQuickly() {
		Start();
		// Typing one letter every 0.6 s writes no profile, while typing the whole word in one
		// frame opens every level by writing Hash(5) and False.
		foreach (char c in "openamerica") {
			Run("type " + c, "wait 0.6");
		}
		Assert.False(File.Exists(Profile));

		Run("type openamerica");
		Assert.Equal(Hash(5) + "\nFalse", File.ReadAllText(Profile));
	}

	[Fact]
	public void LevelMusicPlaysRealmClipsInTurnAndFadesOut() {
		Start(Hash(0) + "\nTrue");
		// Right after Continue the level is silent for 8 s, then the realm theme starts, muted as
		// the profile asks.
		Assert.DoesNotContain("audio", Run(ContinueButton, "wait 8"));
		Assert.Contains("audio Meadow theme", Run("wait 2"));
		Assert.Contains("mute True", Run("show"));

		int waited = 0;
		// Waits up to about 46 s for the clip to end, after which a realm clip starts again within
		// six more seconds.
		while (Run("wait 1").Contains("audio") && waited++ < 45) {
		}
		Assert.Contains("audio Meadow theme", Run("wait 6"));

		// Leaving for the main menu fades the level music below full volume, and it stops within
		// half a second.
		string screen = Run(PauseButton, "wait 0.1", CornerButton, "wait 0.2");
		Assert.Contains("audio Meadow theme", screen);
		Assert.DoesNotContain("volume 1 ", screen);
		Assert.DoesNotContain("audio", Run("wait 0.5"));
	}
}
