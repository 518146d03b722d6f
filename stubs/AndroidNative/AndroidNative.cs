// Stand-in for Stan's Assets Android Native plugin (SA_Singleton, ImmersiveMode, GoogleCloudMessageService, UnionAssets.FLE.CEvent): a device with nothing to do.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<T>();
				}
			}
			return _instance;
		}
	}
}

public class ImmersiveMode : SA_Singleton<ImmersiveMode>
{
	public void EnableImmersiveMode() { }
}

public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService>
{
	public void InitParsePushNotifications() { }
}

namespace UnionAssets.FLE
{
	public class CEvent { }
}
