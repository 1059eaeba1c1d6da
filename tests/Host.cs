using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The host's part for the tests: a fresh engine and save folder for each test.</summary>
public abstract class HostTest : IDisposable
{
	protected HostTest()
	{
		Engine.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Application.persistentDataPath);
	}

	/// <summary>Registers a prefab under its Resources path: an object named after the path's last part with the given components.</summary>
	protected static GameObject Prefab(string path, params Type[] components)
	{
		return Engine.RegisterPrefab(path, () =>
		{
			var g = new GameObject(path.Split('/').Last());
			foreach (var type in components) g.AddComponent(type);
			return g;
		});
	}

	public void Dispose()
	{
		Engine.Reset();
		Directory.Delete(Application.persistentDataPath, true);
	}
}
