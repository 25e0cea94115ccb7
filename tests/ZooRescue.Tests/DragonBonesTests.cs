using System.Reflection;
using UnityEngine;
using Xunit;

public class DragonBonesTests
{
	const string Armature = @"{ ""name"": ""TestBones"", ""version"": ""5.5"", ""frameRate"": 24,
		""armature"": [ { ""type"": ""Armature"", ""name"": ""hero"", ""frameRate"": 24,
			""canvas"": { ""x"": -50, ""y"": -100, ""width"": 100, ""height"": 120 },
			""bone"": [ { ""name"": ""root"" }, { ""name"": ""body"", ""parent"": ""root"", ""transform"": { ""x"": 10, ""y"": -20 } } ],
			""slot"": [ { ""name"": ""bodySlot"", ""parent"": ""body"" } ],
			""skin"": [ { ""slot"": [ { ""name"": ""bodySlot"", ""display"": [ { ""name"": ""hero/body"" } ] } ] } ],
			""animation"": [ { ""name"": ""idle"", ""duration"": 10 } ] } ] }";

	[Fact]
	public void ParserReadsArmatureAndItsAnimation()
	{
		var data = DragonBonesParser.loadDragonBonesDataFromJSON(Armature, 1f);

		var armature = data.armatures["hero"];
		Assert.Equal(2, armature.sortedBones.Count);
		Assert.Equal("body", armature.sortedSlots[0].parent.name);
		Assert.Equal(10f / 24f, armature.animations["idle"].duration, 3);
	}

	[Fact]
	public void ClipPlaysOnceAndCallsBack()
	{
		EngineLoop.Reset();
		var file = new GameObject("hero").AddComponent<DragonBonesFile>();
		file.dragonBonesJson = Armature;
		file.armatureId = "hero";
		var clip = new DragonBonesClip { parentFile = file };
		typeof(DragonBonesClip).GetField("internalClipName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(clip, "idle");
		Assert.True(DragonBonesClip.isValid(clip));

		var widget = new GameObject("widget").AddComponent<UIDragonBones>();
		int finished = 0;
		widget.playClip(clip, 1, () => finished++);
		for (int i = 0; i < 20; i++)
			EngineLoop.RunFrame(0.05f);

		Assert.Equal(1, finished);
	}
}
