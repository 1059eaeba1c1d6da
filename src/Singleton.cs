/*
 * A base for components that need one shared instance, reached through Instance and created on
 * demand when none exists in the scene.
 */
using UnityEngine;

#region Instance Output
// Generic Monobehaviour singleton
public abstract class Singleton <T> : MonoBehaviour 
where T : MonoBehaviour
{
    // Singleton pattern as seen in http://msdn.microsoft.com/en-us/library/ff650316.aspx
 
    private static T _instance;
 
    protected Singleton () {}
 
    static Singleton () {}
 
    // public static accessor for the instance
    public static T Instance
    {
        // Lookup order is the cached field, then any active object of type T, then a GameObject
        // named after T given a new T, then a fresh GameObject with that name.
        get
        {
            if (_instance == null)
            {
                _instance = (T)FindObjectOfType (typeof(T));
                if (_instance == null)
                {
                    string singletonName = "" + typeof (T);
                    GameObject go = GameObject.Find (singletonName);
                    
                    if (go == null)
                    {
                        go = new GameObject ();
                        go.name = singletonName;
                    }
 
                     _instance = go.AddComponent <T>();
                }
            }
            return _instance;
        }
    }    
 
    // Release the current instance
    public virtual void OnApplicationQuit ()
    {
        // Clearing the cache makes a later access search again instead of reusing the old
        // reference.
        _instance = null;
    }
	
	protected void SetParent( string parentGOName )
	{
		// A null name leaves the parent unchanged. Otherwise a root with that name is reused, or
		// created if absent.
		if ( parentGOName == null )
			return;
		
		GameObject parent = GameObject.Find(parentGOName);
		
		if (parent == null)
		{
			parent = new GameObject();
			parent.name = parentGOName;
		}
		
		this.transform.parent = parent.transform;
    }
}
#endregion
