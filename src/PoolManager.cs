/*
 * Unity singleton that, in Awake, builds four MemoryPools from prefabs assigned in the inspector,
 * with the fixed sizes below. It parents every pooled copy under its own transform. The pools are
 * public fields, and their sizes never change, so NewItem returns null once a pool is exhausted.
 */
using UnityEngine;

public class PoolManager : Singleton<PoolManager> {
	
	private const int MAX_SAUSAGE_POOL = 1; //소세지 풀 갯수
	private const int MAX_SCRIPT_EX2 = 100;//스크립트 애니메이션 풀 갯수
	private const int MAX_MOVE_FEVER_POOL = 5;//피버모드 연쇄알림용 소세지 풀
	/// <summary>
	/// All 700 copies are instantiated in Awake, before anything uses them.
	/// </summary>
	private const int MAX_SCRIPT_SPRITE2 = 700; //스크립트 스프라이트 풀
	public GameObject sausagePrefab;
	public GameObject scriptEx2Prefab;
	public GameObject moveFever2Prefab;
	public GameObject scriptSprite2Prefab;
	
	public MemoryPool sausagePool;
	public MemoryPool scriptEx2Pool;
	public MemoryPool moveFever2Pool;
	public MemoryPool scriptSprite2Pool;
	
	void Awake()
	{
		sausagePool = new MemoryPool();
		// The prefab fields must be assigned before Awake runs.
		sausagePool.Create(sausagePrefab,MAX_SAUSAGE_POOL);
		sausagePool.SetParent(transform);
		
		scriptEx2Pool = new MemoryPool();
		scriptEx2Pool.Create(scriptEx2Prefab,MAX_SCRIPT_EX2);
		scriptEx2Pool.SetParent(transform);
		
		moveFever2Pool = new MemoryPool();
		moveFever2Pool.Create(moveFever2Prefab,MAX_MOVE_FEVER_POOL);
		moveFever2Pool.SetParent(transform);
		
		scriptSprite2Pool = new MemoryPool();
		scriptSprite2Pool.Create(scriptSprite2Prefab,MAX_SCRIPT_SPRITE2);
		scriptSprite2Pool.SetParent(transform);
    }
}
