/*
 * Gives a MonoBehaviour subclass a static accessor to its single scene instance, cached after the
 * first lookup. When the cache is empty or its object was destroyed, the accessor searches the
 * scene. With several matches it keeps the first, logs an error, destroys the other game objects
 * and renames the survivor after the type. With no match it logs and returns null without creating
 * one.
 */
#region Using Directives

using UnityEngine;

#endregion

public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	private static T _mInstance;
	protected static T mInstance
	{
		get
		{
			if (!_mInstance)
			{
				var objs = FindObjectsOfType(typeof(T)) as T[];
				if (objs.Length > 0)
				{
					if(objs.Length ==1)
					{
						_mInstance = objs[0];
						_mInstance.gameObject.name = typeof(T).Name;
						return _mInstance;
					}
					
					UnityEngine.Debug.LogError("You have more than one " + typeof(T).Name + " in the scene. You only need 1, it's a singleton!");
					_mInstance = objs[0];
					foreach(T singleton in objs)
					{
						if (singleton.gameObject != _mInstance.gameObject)
							Destroy(singleton.gameObject);
					}
					_mInstance.gameObject.name = typeof(T).Name;
					return _mInstance;
				}
				
				WelteTix.DebugLog.Info("Singleton does not exist, make sure there is an instance of your singleton in your scene", WelteTix.DebugType.Singleton);
				return null;
			}
			return _mInstance;
		}
		set
		{
			_mInstance = value;
		}
	}
}
