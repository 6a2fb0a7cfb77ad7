using System;

/// <summary>
///     Информация об уровне (для выбора уровня).
/// </summary>
public class LevelInfo
{
	public LevelInfo(int progress, string sceneName)
	{
		// Progress is stored as given, with no check of the -2, -1 or positive coding.
		Progress = progress;
		SceneName = sceneName;
	}

	/// <summary>
	///     Прогресс игрока.
	///     -2 - ничего не собрано
	///     -1 - начато
	///     >0 - собрано столько камней
	/// </summary>
	public int Progress
	{
		get;
		set;
	}

	/// <summary>
	///     Имя уровня (папка с данными).
	/// </summary>
	public string SceneName
	{
		get;
		set;
	}
}
