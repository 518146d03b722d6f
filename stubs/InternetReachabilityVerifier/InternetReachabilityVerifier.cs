// Stand-in for the Internet Reachability Verifier asset: reports the status it is given; online (NetVerified) unless the host sets another.
using UnityEngine;

public class InternetReachabilityVerifier : SA_Singleton<InternetReachabilityVerifier>
{
	public enum Status { Offline, PendingVerification, Error, Mismatch, NetVerified }

	public Status status = Status.NetVerified;

	public static InternetReachabilityVerifier Instance { get { return instance; } }
}
