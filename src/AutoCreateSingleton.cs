//Use case is when you dont want to have to slap an instance into the scene all the time just lazy load it in when you need it
public class AutoCreateSingleton<T> : UnityEngine.MonoBehaviour where T : AutoCreateSingleton<T>
{	
	private static T _mInstance;
	protected static AutoCreateSingleton<T> mInstance
	{
	  get
	  {
		// Unity's overloaded bool test also treats a destroyed instance as missing, so a lookup or
		// a new instance follows.
		if (!_mInstance)
		{
		  // Find in scene
		  var objs = FindObjectsOfType(typeof(T)) as T[];
		  if (objs.Length > 0)
		  {
			if(objs.Length ==1)
			{
				_mInstance = objs[0];
		    	_mInstance.gameObject.name = typeof(T).Name;
		   		return _mInstance;
			}
			
			// With duplicates every scene copy is destroyed and a fresh one is created below, so
			// none of them is kept.
			UnityEngine.Debug.LogError("You have more than one " + typeof(T).Name + " in the scene. You only need 1, it's a singleton!");
			foreach(T singleton in objs)
			{
				Destroy(singleton.gameObject);
			}
		  }

		  // Create new instance if one doesn't already exist.
		  UnityEngine.GameObject newSingleton = new UnityEngine.GameObject(typeof(T).Name, typeof(T));
		  _mInstance = newSingleton.GetComponent<T>();
		  // Only a created instance survives scene loads; one found in the scene is not marked so.
		  DontDestroyOnLoad(newSingleton);
		}
		return _mInstance;
	  }
	  set
	  {
		_mInstance = value as T;
	  }
	}    
}
