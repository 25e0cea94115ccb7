using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// A device of a test's own: an empty settings folder, the game's data files next to the tests, and
/// nobody signed in; plus the frames the engine player runs while the game waits for something.
/// </summary>
public sealed class TestDevice : IDisposable
{
	public readonly string dataPath;

	public TestDevice()
	{
		EngineLoop.Reset();
		dataPath = Directory.CreateTempSubdirectory("zoo-device-").FullName;
		EngineLoop.PersistentDataPath = dataPath;
		EngineLoop.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		KeyValue.setPrefix(GameConfig.GameId);
		Api.relogin();
	}

	public void Dispose()
	{
		EngineLoop.Reset();
		try { Directory.Delete(dataPath, true); } catch (IOException) { }
	}

	public static bool runFramesUntil(Func<bool> done)
	{
		for (int frame = 0; frame < 3000 && !done(); frame++)
		{
			EngineLoop.RunFrame();
			Thread.Sleep(2);
		}
		return done();
	}

	/// <summary>
	/// Signs in as the loading chain does (ApiAuth): on the server when it answers the online check,
	/// otherwise with the player kept on the device.
	/// </summary>
	public static Player signIn()
	{
		bool finished = false;
		ApiOnline.runOnlineCheck(delegate (bool online)
		{
			if (online)
				Api.Instance.authenticate(ApiLoading.getAuthData(), delegate { finished = true; });
			else
				Api.Instance.authenticateOffline(delegate { finished = true; });
		});
		Assert.True(runFramesUntil(() => finished));
		return Api.Instance.currentPlayer;
	}
}
