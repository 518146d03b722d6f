/*
 * Pins this object to a bone found by name, copying its position every frame and its rotation plus
 * the offset captured in Start.
 */
using UnityEngine;

public class BubbleClusterPositioning : MonoBehaviour
{
	public string ParentBoneName;

	private Transform _bone;
	private Quaternion _startBoneRotation;
	private Quaternion _startClusterRotation;
	private Quaternion _cachedQuat;

	void Start()
	{
		_bone = GameObject.Find(ParentBoneName).transform;
		transform.position = _bone.position;
		_startBoneRotation = _bone.transform.rotation;
		_startClusterRotation = transform.rotation;
		// Relative offset chosen so bone rotation times it gives the cluster's starting rotation
		// while the bone is unturned.
		_cachedQuat = Quaternion.Inverse(_startBoneRotation) * _startClusterRotation;

	}
	// Update is called once per frame
	void Update ()
	{
		transform.position = _bone.position;
		transform.rotation = _bone.rotation * _cachedQuat;
	}

	[ContextMenu("Position Bubble")]
	public void PositionBubbles()
	{
		// Re-finds the bone and sets position only; rotation and the cached offset stay as they
		// were.
		_bone = GameObject.Find(ParentBoneName).transform;
		transform.position = _bone.position;
	}

}
