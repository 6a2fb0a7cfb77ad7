/*
 * Checks the field rules directly: how level text is parsed, how much free room an item has on
 * each side, how many cells it can fall, and which alike neighbours form a group. It uses the
 * second level's layout and a one-row layout written into the first level.
 */
using Xunit;

public class RuleTests : GameTest {
	[Fact]
	public void LevelDataIsParsedBottomRowFirst() {
		// Rows come out bottom first with spaces dropped, so the second string becomes row 0 and
		// "1  - 2" becomes "1-2".
		char[][] data = new Level { Data = new[] { "1  - 2", "* * *" } }.GetParsedData();
		Assert.Equal("***", new string(data[0]));
		Assert.Equal("1-2", new string(data[1]));
	}

	[Fact]
	public void FieldGivesFreeRoomCellsToFallAndAlikeNeighbours() {
		Start(Hash(1) + "\nFalse");
		Run(ContinueButton, "wait 9");
		GameField field = Find<GameField>("Game field");
		float left, right;
		field.GetItemAvailableSpace(Find<Item>("Item[2:1]"), out left, out right);
		Assert.Equal((0f, 1f), (left, right));
		field.GetItemAvailableSpace(Find<Item>("Item[1:1]"), out left, out right);
		Assert.Equal((0f, 1f), (left, right));
		Assert.Equal(0, field.CountFallSpaceCells(Find<Item>("Item[2:1]")));

		// After this drag Item[2:2] has one free cell below it and no alike neighbour, and a
		// second later the first item kind has gone from the screen.
		Run("drag 351 277 458 277");
		Assert.Equal(1, field.CountFallSpaceCells(Find<Item>("Item[2:2]")));
		Assert.Empty(field.GetNearbySimilarItems(Find<Item>("Item[2:2]")));
		Assert.DoesNotContain("Meadow.Item.1", Run("wait 1"));

		Run("drag 351 384 566 384");
		// The second drag leaves Item[1:3] with exactly one group of alike neighbours, and
		// clearing it completes the level.
		Assert.Equal(new[] { 1, 4 }, Assert.Single(field.GetNearbySimilarItems(Find<Item>("Item[1:3]"))));
		Assert.Contains("Level complete!", Run("wait 4"));
	}

	[Fact]
	public void FreeRoomReachesTheFieldEdge() {
		string[] walled = LevelStorage.Levels[0].Data;
		// The first level becomes one item between two empty cells on a floor, giving it room 1 on
		// each side. The finally block restores the shared data so later tests see the real level.
		LevelStorage.Levels[0].Data = new[] { "- 1 -", "* * *" };
		try {
			Start();
			Run(ContinueButton, "wait 9");
			float left, right;
			Find<GameField>("Game field").GetItemAvailableSpace(Find<Item>("Item[1:1]"), out left, out right);
			Assert.Equal((1f, 1f), (left, right));
		} finally {
			LevelStorage.Levels[0].Data = walled;
		}
	}
}
