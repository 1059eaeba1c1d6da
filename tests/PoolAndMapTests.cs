/*
 * Tests the object pools and map loading. Enumerating a MemoryPool gives its items in use, which
 * InUse collects. The tests check that a pool has a fixed size and takes items back, clears and
 * disposes; that ItemPattern lays six sausages or coins from its pools and returns them when
 * disabled; and that PoolManager builds four pools of set sizes under itself. The map test parses
 * both map files itself and compares them with MapManager.data under several seeds until each file
 * has matched once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Pools and map data.</summary>
public class PoolAndMapTests : HostTest
{
	/// <summary>
	/// The list holds what NewItem handed out and RemoveItem has not yet taken back.
	/// </summary>
	static List<GameObject> InUse(MemoryPool pool) { return pool.Cast<GameObject>().ToList(); }

	[Fact]
	public void ItemPattern_lays_six_items_from_its_pool_and_returns_them_on_disable()
	{
		Prefab("Prefabs/sausage/pfSausage", typeof(csSausage));
		Prefab("Prefabs/sausage/pfCoin", typeof(csCoin));
		var pattern = new GameObject("pattern").AddComponent<ItemPattern>();

		// Going by the asserts, pattern 1 uses sausages and pattern 2 coins.
		pattern.InitItemPattern(1);

		Assert.Equal(6, InUse(pattern.sausagePool).Count);
		Assert.Empty(InUse(pattern.coinPool));
		Assert.All(pattern.sausages, g => Assert.True(g.activeSelf));
		Assert.All(pattern.sausages, g => Assert.Same(pattern.transform, g.transform.parent));
		// Two columns at x -20 and 20 and three rows 60 apart from y 200.
		Assert.Equal(new[] { new Vector3(-20, 200, 0), new Vector3(20, 200, 0), new Vector3(-20, 260, 0), new Vector3(20, 260, 0), new Vector3(-20, 320, 0), new Vector3(20, 320, 0) },
			pattern.sausages.Select(g => g.transform.localPosition));

		// Disabling the pattern's object hands its items back and deactivates them.
		pattern.gameObject.SetActive(false);

		Assert.Empty(InUse(pattern.sausagePool));
		Assert.All(pattern.sausages, g => Assert.False(g.activeSelf));

		pattern.gameObject.SetActive(true);
		pattern.InitItemPattern(2);
		Assert.Equal(6, InUse(pattern.coinPool).Count);
		Assert.All(pattern.coins, g => Assert.True(g.activeSelf));
	}

	[Fact]
	public void MemoryPool_is_fixed_size_and_takes_items_back()
	{
		var prefab = Prefab("coin", typeof(csCoin));
		var pool = new MemoryPool();
		pool.Create(prefab, 2);

		Assert.Empty(InUse(pool));
		var a = pool.NewItem();
		var b = pool.NewItem();
		// Size 2 is a hard limit: a third NewItem returns null, and the pool does not grow.
		Assert.Null(pool.NewItem());
		Assert.Equal(new[] { a, b }, InUse(pool));

		// An object the pool did not make is ignored and frees no place.
		pool.RemoveItem(new GameObject("stranger"));
		Assert.Null(pool.NewItem());

		pool.RemoveItem(a);
		Assert.False(a.activeSelf);
		Assert.Equal(new[] { b }, InUse(pool));
		// The freed item comes back as the same object.
		Assert.Same(a, pool.NewItem());

		pool.ClearItem();
		Assert.Empty(InUse(pool));
		Assert.False(a.activeSelf || b.activeSelf);
	}

	[Fact]
	public void MemoryPool_dispose_destroys_items_in_use_too()
	{
		var pool = new MemoryPool();
		pool.Create(Prefab("coin", typeof(csCoin)), 2);
		var a = pool.NewItem();

		pool.Dispose();
		// Destroy completes at the end of a frame, so a frame passes first. Unity's == null is
		// then true for the destroyed item.
		Engine.Frame();

		Assert.True(a == null);
		Assert.Null(pool.NewItem());
		Assert.Empty(InUse(pool));
	}

	[Fact]
	public void PoolManager_builds_its_pools_from_the_wired_prefabs_under_itself()
	{
		PoolManager manager = null;
		Engine.Build(() =>
		{
			manager = new GameObject("PoolManager").AddComponent<PoolManager>();
			manager.sausagePrefab = Engine.RegisterPrefab("sausage", () => new GameObject("sausage"));
			manager.scriptEx2Prefab = Engine.RegisterPrefab("ex2", () => new GameObject("ex2"));
			manager.moveFever2Prefab = Engine.RegisterPrefab("fever", () => new GameObject("fever"));
			manager.scriptSprite2Prefab = Engine.RegisterPrefab("sprite", () => new GameObject("sprite"));
		});

		Assert.Same(manager, Singleton<PoolManager>.Instance);
		var pools = new[] { manager.sausagePool, manager.scriptEx2Pool, manager.moveFever2Pool, manager.scriptSprite2Pool };
		var taken = pools.Select(pool =>
		{
			var items = new List<GameObject>();
			// Drawing each pool dry gives its size as the count.
			for (GameObject g; (g = pool.NewItem()) != null; ) items.Add(g);
			Assert.All(items, g => Assert.Same(manager.transform, g.transform.parent));
			return items.Count + " " + items.Select(g => g.name).Distinct().Single();
		});
		// Sizes 1, 100, 5 and 700, each filled with clones of its wired prefab.
		Assert.Equal(new[] { "1 sausage(Clone)", "100 ex2(Clone)", "5 fever(Clone)", "700 sprite(Clone)" }, taken);
	}

	[Fact]
	public void MapManager_reads_one_of_the_two_map_files_into_data()
	{
		// Each file becomes rows of comma-separated ints after trimming.
		var files = new[] { "txt/mapData_01", "txt/mapData_02" }
			.Select(path => ((TextAsset)Resources.Load(path)).text.Trim().Split('\n').Select(line => line.Split(',').Select(int.Parse).ToArray()).ToArray())
			.ToArray();

		var seen = new HashSet<int>();
		// Seeds are tried until both files have been picked, at most 50. Each MapManager must
		// match one file exactly.
		for (int seed = 0; seen.Count < 2 && seed < 50; seed++)
		{
			Random.InitState(seed);
			var map = new GameObject("MapManager").AddComponent<MapManager>();
			// data is 525 by 10, and rows past a file's length must be zero.
			int match = System.Array.FindIndex(files, rows => Enumerable.Range(0, 525).All(i => Enumerable.Range(0, 10).All(j => map.data[i, j] == (i < rows.Length ? rows[i][j] : 0))));
			Assert.InRange(match, 0, 1);
			seen.Add(match);
		}
		Assert.Equal(2, seen.Count);
	}
}
