/*
 * Coordinates a scene change through a "loadingScene" that is loaded additively. startLoading
 * records the target scene and resets the flags. changeScene then starts an async load of that
 * scene. getProgress returns 0 before that load starts, 1 once it is done, and the operation's
 * progress otherwise.
 */
using UnityEngine;
using System.Collections;

public class csLoadingMgr : MonoBehaviour {
    private static string nextScene = null;
    int m_iCloseCount;

    private static bool startedLoad = false;

    public static int drawCount = 0;
    public static bool checkLoading = false;
    public static AsyncOperation async;
    public static bool m_bEndLoad = false;

    public void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start () {
        checkLoading = false;
    }

    public static void startLoading(string sceneName)
    {
        m_bEndLoad = false;
        startedLoad = false;
        nextScene = sceneName;
        Application.LoadLevelAdditive("loadingScene");
    }

    public static IEnumerator changeScene()
    {
        yield return new WaitForEndOfFrame();
        
        async = Application.LoadLevelAsync(csLoadingMgr.nextScene);
        
        startedLoad = true;
    }

    public static float getProgress()
    {
        // This check stops getProgress from reading async before changeScene has assigned it.
        if (!startedLoad) return 0;
        if (async.isDone) return 1;
        return async.progress;
    }
}
