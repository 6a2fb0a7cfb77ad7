/*
 * Holds the mouse light colour and intensity for each realm, keyed by the same names as
 * LevelStorage's RealmName values, Meadow and Cave.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Общие настройки миров, по имени мира.
/// </summary>
public static class RealmGlobalsStorage
{
	public static readonly Dictionary<string, RealmGlobals> Globals = new Dictionary<string, RealmGlobals>
	{
		{ "Meadow", new RealmGlobals { MouseLightColor = new Color(1f, 0.95f, 0.8f), MouseLightIntensity = 0.6f } },
		{ "Cave", new RealmGlobals { MouseLightColor = new Color(0.6f, 0.8f, 1f), MouseLightIntensity = 1.2f } },
	};
}

public class RealmGlobals
{
	public Color MouseLightColor { get; set; }
	public float MouseLightIntensity { get; set; }
}
