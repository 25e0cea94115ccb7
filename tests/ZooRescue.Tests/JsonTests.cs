/*
 * Writes JSON with the game's JSONObject and reads it back: a solver result through toJSON, then
 * nested objects, an int array, a long and a float through ToString and createFromString. Text
 * that does not parse is expected to give an object with no keys.
 */
using System.Collections.Generic;
using Xunit;

// The engine stand-in, the game's singletons and the backend's ports are shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JsonTests
{
	[Fact]
	public void SolverResultWrittenAsJsonReadsBack()
	{
		var result = new SolverLevelResult { moves = 17, score = 4200 };

		var text = result.toJSON().ToString();
		var read = new JSONObject(text);

		Assert.Equal(17, read.getInt("moves"));
		Assert.Equal(4200, read.getInt("score"));
	}

	[Fact]
	public void NestedObjectsAndArraysRoundTrip()
	{
		var root = new JSONObject();
		var inner = new JSONObject();
		// The quotes inside the name check that writing escapes them and reading restores them.
		inner.set("name", "zoo \"rescue\"");
		inner.set("open", true);
		root.set("inner", inner);
		root.set("days", JSONArray.toArray(new List<int> { 1, 2, 3 }));
		// 1L << 40 is past the int range, so it reads back whole only as a long.
		root.set("big", 1L << 40);
		root.set("ratio", 0.25f);

		var read = JSONObject.createFromString(root.ToString());

		Assert.Equal("zoo \"rescue\"", read.getObject("inner").getString("name"));
		Assert.True(read.getObject("inner").getBool("open"));
		Assert.Equal(new List<int> { 1, 2, 3 }, JSONArray.readInt(read.getArray("days")));
		Assert.Equal(1L << 40, read.getLong("big"));
		Assert.Equal(0.25f, read.getFloat("ratio"));
	}

	[Fact]
	public void InvalidTextGivesEmptyObject()
	{
		// The test expects this text to give an empty object, where getInt of the missing key
		// returns 0.
		var read = new JSONObject("{not json");

		Assert.False(read.hasKey("moves"));
		Assert.Equal(0, read.getInt("moves"));
	}
}
