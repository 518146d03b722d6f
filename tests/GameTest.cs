using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// Boots the game through the host's own scene builders, in a fresh save folder.
public abstract class GameTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected void Boot(bool developmentBuild = false)
	{
		GameHost.Boot(dataPath, developmentBuild);
		GameHost.Run("wait 10");
	}

	protected static string Run(string command) { return GameHost.Run(command); }

	public void Dispose()
	{
		GameHost.End();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
