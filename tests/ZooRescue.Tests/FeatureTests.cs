using System.Collections.Generic;
using Xunit;

/// <summary>
/// Board features as Match3Config.init registers them, played through the match-3 core: a layer
/// (jam), a piece (an animal moved down to the ball, LevelTutorial_TaskAnimals) and a portal.
/// </summary>
public class FeatureTests
{
	/// <summary>
	/// Rows top first of a width x height board in colours 2..5 with no line of three, with the
	/// given cells changed ("x,y" to a colour digit, or '.' for a cell left empty).
	/// </summary>
	static string board(int width, int height, Dictionary<string, char> changes)
	{
		List<string> rows = new List<string>();
		for (int y = height - 1; y >= 0; y--)
		{
			string row = "";
			for (int x = 0; x < width; x++)
			{
				char c;
				row += changes.TryGetValue(x + "," + y, out c) ? c : (char)('0' + 2 + (x + 2 * y) % 4);
			}
			rows.Add("\"" + row + "\"");
		}
		return "[" + string.Join(",", rows) + "]";
	}

	static ShuffleMatch3Core startGame(string json)
	{
		Match3Config.init();
		return Match3CoreTests.startGame(LevelInfo.createFromJSON(json));
	}

	[Fact]
	public void Jelly_ClearedByTheMatchOnIt_CountsForTheAim()
	{
		UnityEngine.Random.InitState(21);
		// Swapping (2,1) down to (2,0) makes three 1s on the bottom row, over the jam at x 0..2.
		string table = board(5, 6, new Dictionary<string, char>() { { "0,0", '1' }, { "1,0", '1' }, { "2,1", '1' } });
		ShuffleMatch3Core core = startGame("{\"moves\":20,\"colors\":5,\"table\":" + table
			+ ",\"jelly\":[\"00000\",\"00000\",\"00000\",\"00000\",\"00000\",\"11100\"]"
			+ ",\"tasks\":[{\"type\":\"Jelly\",\"count\":3}]}");
		int jelly = FeatureManager.Instance.getFeature<JellyFeature>().config.layerInfo.layerId;
		Assert.Equal(1, core.algorithm.table.getCell2(1, 0).getLayerCount(jelly));

		Assert.True(core.swipe.swipe(new Point(2, 1), new Point(2, 0)));

		for (int x = 0; x < 3; x++)
			Assert.Equal(0, core.algorithm.table.getCell2(x, 0).getLayerCount(jelly));
		Assert.Equal(0, core.game_status.aims.aimParts[0].remaining);
		Assert.Equal(Core_GameRunner.State.Won, core.gameRunner.state);
	}

	[Fact]
	public void Animal_MovedDownToTheBall_IsCollectedForTheAim()
	{
		UnityEngine.Random.InitState(22);
		// The animal at (2,1) swaps down onto the ball at (2,0); the 1 going up matches (1,1) and
		// (3,1).
		string table = board(5, 6, new Dictionary<string, char>() { { "1,1", '1' }, { "3,1", '1' }, { "2,0", '1' }, { "2,1", '.' } });
		ShuffleMatch3Core core = startGame("{\"moves\":20,\"colors\":5,\"table\":" + table
			+ ",\"moveDown1\":[\"00000\",\"00000\",\"00000\",\"00000\",\"00100\",\"00000\"]"
			+ ",\"moveDownLayer\":[\"00000\",\"00000\",\"00000\",\"00000\",\"00000\",\"00100\"]"
			+ ",\"tasks\":[{\"type\":\"MoveDown1\",\"count\":1}]}");
		int animal = FeatureManager.Instance.getFeature<MoveDown1Feature>().config.fruitType;
		Assert.Equal(animal, core.algorithm.table.getCell2(2, 1).fruit.type);

		Assert.True(core.swipe.swipe(new Point(2, 1), new Point(2, 0)));

		Assert.Equal(19, core.game_status.moves);
		Assert.Equal(0, core.game_status.aims.aimParts[0].remaining);
		core.algorithm.table.forEach((cell, p) => Assert.False(cell.fruit != null && cell.fruit.type == animal, "animal left at " + p));
	}

	[Fact]
	public void Portal_CellUnderTheExit_FillsFromAboveTheEntrance()
	{
		UnityEngine.Random.InitState(23);
		// As in the jam test the 1s clear the bottom row at x 0..2; the exit of portal 1 is at
		// (2,1), right over a cleared cell, and its entrance at (4,4).
		string table = board(5, 6, new Dictionary<string, char>() { { "0,0", '1' }, { "1,0", '1' }, { "2,1", '1' } });
		ShuffleMatch3Core core = startGame("{\"moves\":20,\"colors\":5,\"table\":" + table
			+ ",\"portalIn\":[\"00000\",\"00001\",\"00000\",\"00000\",\"00000\",\"00000\"]"
			+ ",\"portalOut\":[\"00000\",\"00000\",\"00000\",\"00000\",\"00100\",\"00000\"]"
			+ ",\"tasks\":[{\"type\":\"Fruits\",\"count\":50}]}");
		Table cells = core.algorithm.table;
		int entranceFruit = cells.getCell2(4, 4).fruit.ID;
		int aboveEntranceFruit = cells.getCell2(4, 5).fruit.ID;

		Assert.True(core.swipe.swipe(new Point(2, 1), new Point(2, 0)));

		Assert.Equal(entranceFruit, cells.getCell2(2, 1).fruit.ID);
		Assert.Equal(aboveEntranceFruit, cells.getCell2(4, 4).fruit.ID);
	}
}
