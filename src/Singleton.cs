using UnityEngine; 

/// <summary>
/// This is a lazy singleton. The first Instance call finds an existing T, or creates a GameObject
/// named "_" plus the type name.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	
	private static object _lock = new object();
	private static T _instance;

	private static bool applicationIsQuitting = false;  
	
	public static T Instance {
		get {
			// After quit this returns null rather than create an object that would outlive play
			// mode, so callers must handle null.
			if (applicationIsQuitting) {
        Debug.LogWarning("[Singleton] Instance '"+ typeof(T) +
                            "' already destroyed on application quit." +
                            " Won't create again - returning null.");
        return null;
      }

			lock(_lock) {
				if (_instance == null) {
					_instance = (T) FindObjectOfType(typeof(T));
					
					// Duplicates are only reported here, and the first one found is kept.
					if (FindObjectsOfType(typeof(T)).Length > 1) {
						Debug.LogError("[Singleton] Something went really wrong " +
									   " - there should never be more than 1 singleton!" +
									   " Reopenning the scene might fix it.");
					}
					
					if (_instance == null) {
						GameObject singleton = new GameObject("_"+typeof(T).Name);
						_instance = singleton.AddComponent<T>();
					}
				}
				
				return _instance;
			}
		}
	}

	/**
	 * If false destroy it. Otherwise don't destroy it (only one should exist)
	 */
	virtual protected bool KeepAlive { get { return false; } }
	/// <summary>
	/// This is set only when KeepAlive is true, otherwise it stays false.
	/// </summary>
	protected bool DuplicatedSingleton { get; private set; }

	// When Unity quits, it destroys objects in a random order.
	// In principle, a Singleton is only destroyed when application quits.
	// If any script calls Instance after it have been destroyed, 
	//   it will create a buggy ghost object that will stay on the Editor scene
	//   even after stopping playing the Application. Really bad!
	// So, this was made to be sure we're not creating that buggy ghost object.
	public virtual void OnApplicationQuit () {
		applicationIsQuitting = true;
	}

	virtual protected void Awake () {
		// Only KeepAlive subclasses register here and persist across scenes. A later copy destroys
		// itself and sets DuplicatedSingleton so the subclass Awake can stop early.
		if(KeepAlive) {
			if (_instance != null && _instance != this) {
				Destroy(gameObject);
				DuplicatedSingleton = true;
			}else{
				_instance = GetComponent<T>();
				DontDestroyOnLoad(gameObject);
				DuplicatedSingleton = false;
			}
		}
	}
}
