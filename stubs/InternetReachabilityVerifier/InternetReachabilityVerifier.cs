// Stand-in for the Internet Reachability Verifier asset: reports the status it is given; online (NetVerified) unless the host sets another.
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
	public enum Status { Offline, PendingVerification, Error, Mismatch, NetVerified }

	static InternetReachabilityVerifier instance;

	public Status status = Status.NetVerified;

	public static InternetReachabilityVerifier Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<InternetReachabilityVerifier>();
				if (instance == null)
				{
					GameObject go = new GameObject("InternetReachabilityVerifier");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<InternetReachabilityVerifier>();
				}
			}
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null)
			instance = this;
	}
}
