/// <summary>
///     Данные уровней: два мира по три уровня.
///     Строки уровня сверху вниз, '*' - блок, '-' - пусто, цифра - предмет.
/// </summary>
public static class LevelStorage
{
	/// <summary>
	/// Scene builds its realms and item assets from these entries. It splits each row on single
	/// spaces, and every token other than - and * becomes an item kind of that entry's realm.
	/// </summary>
	public static readonly Level[] Levels =
	{
		new Level
		{
			// RealmName prefixes the asset names, and the keys of RealmGlobalsStorage.Globals use
			// the same names; FullRealmName is a separate value.
			RealmName = "Meadow", FullRealmName = "Green meadow",
			Data = new[]
			{
				"* 1 - 1 *",
				"* * * * *",
			}
		},
		new Level
		{
			RealmName = "Meadow", FullRealmName = "Green meadow",
			Data = new[]
			{
				"* 1 - - - *",
				"* 2 - 1 2 *",
				"* * * * * *",
			}
		},
		new Level
		{
			RealmName = "Meadow", FullRealmName = "Green meadow",
			Data = new[]
			{
				"* 2 - - - *",
				"* 1 - - 1 *",
				"* * * * 2 *",
				"* * * * * *",
			}
		},
		new Level
		{
			RealmName = "Cave", FullRealmName = "Crystal cave",
			Data = new[]
			{
				"* 3 - - 3 *",
				"* * * * * *",
			}
		},
		new Level
		{
			RealmName = "Cave", FullRealmName = "Crystal cave",
			Data = new[]
			{
				"* - 4 - *",
				"* 3 - 3 *",
				"* 4 * * *",
				"* * * * *",
			}
		},
		new Level
		{
			RealmName = "Cave", FullRealmName = "Crystal cave",
			Data = new[]
			{
				"* 3 - 5 *",
				"* 5 - 3 *",
				"* * * * *",
			}
		},
	};

	/// <summary>
	///     Количество уровней.
	/// </summary>
	public static int LevelCount
	{
		// Six with these entries.
		get { return Levels.Length; }
	}
}
