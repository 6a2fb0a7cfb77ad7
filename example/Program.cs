/*
 * Run turns one text command into input for Player, advances frames and returns Player.Print. A
 * command that matches no case returns the usage text and runs no frame. The case is picked by the
 * first word and by how many numbers or words follow it.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The start: loads the scene, then plays the commands read from standard input, one a line,
// printing the screen and an empty line after each.
public static class Program {
	private const string Usage = "commands: wait SECONDS, move X Y, click X Y, drag X1 Y1 X2 Y2, type TEXT, key NAME, show";
	
	public static void Main() {
		Scene.Load();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine(Run(line));
			Console.WriteLine();
		}
	}
	
	// Points are screen points, origin top left.
	public static string Run(string command) {
		string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		float[] n = new float[0];
		KeyCode key = KeyCode.Escape;
		try {
			// One word that is not a number leaves n empty, so the numeric commands fall through
			// to usage, while type and key test words instead.
			n = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
		} catch (FormatException) {
		}
		
		switch (words.FirstOrDefault()) {
			case "wait" when n.Length == 1:
				// At 30 frames a second, wait 1.5 runs 45 frames and wait 0.01 rounds to none.
				for (int i = 0; i < Math.Round(n[0] * 30f); i++) {
					Player.Frame();
				}
				break;
			case "move" when n.Length == 2:
				Player.SetMouse(n[0], n[1]);
				Player.Frame();
				break;
			case "click" when n.Length == 2:
				Player.SetMouse(n[0], n[1]);
				Press(true);
				Press(false);
				break;
			case "drag" when n.Length == 4:
				Player.SetMouse(n[0], n[1]);
				Press(true);
				for (int i = 1; i <= 10; i++) {
					Player.SetMouse(n[0] + (n[2] - n[0]) * i / 10f, n[1] + (n[3] - n[1]) * i / 10f);
					Player.Frame();
				}
				Press(false);
				break;
			case "type" when words.Length > 1:
				// Skips the word and one space of the raw line, so inner spaces are typed too:
				// type a b types a, a space, then b.
				foreach (char c in command.Substring(command.IndexOf("type") + 5)) {
					Player.Type(c.ToString());
					Player.Frame();
				}
				break;
			case "key" when words.Length == 2 && Enum.TryParse(words[1], out key):
				Player.Hold(key);
				Player.Frame();
				break;
			case "show":
				break;
			default:
				return Usage;
		}
		return Player.Print();
	}
	
	private static void Press(bool down) {
		Player.SetButton(down);
		Player.Frame();
	}
}
