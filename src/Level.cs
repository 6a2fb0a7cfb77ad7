using System;

/// <summary>
///     Уровень.
/// </summary>
public class Level
{
	public Level()
	{
		Progress = 0;
	}

	/// <summary>
	///     Имя уровня (папка с данными).
	/// </summary>
	public string RealmName
	{
		get;
		set;
	}

	public string FullRealmName
	{
		get;
		set;
	}

	/// <summary>
	///     Данные уровня для загрузки в игровое поле.
	///     Массив - линия, строка - obj1 + ' ' + obj2 + и так далее.
	/// </summary>
	public string[] Data
	{
		get;
		set;
	}

	/// <summary>
	///     Прогресс игрока.
	/// </summary>
	public int Progress
	{
		get;
		set;
	}

	/// <summary>
	///     Получить распаршенные данные в Char[][].
	/// </summary>
	/// <returns></returns>
	public char[][] GetParsedData()
	{
		char[][] returnArray = new char[this.Data.Length][];
		for (int i = 0; i < this.Data.Length; i++)
		{
			string line = Data[this.Data.Length - i - 1];
			string[] nums = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

			returnArray[i] = new char[nums.Length];
			for (int j = 0; j < nums.Length; j++)
			{
				// Only the first character of each space-separated token is kept, so "ab" reads as
				// 'a'. Rows can differ in length.
				returnArray[i][j] = nums[j][0];
			}
		}

		return returnArray;
	}
}
