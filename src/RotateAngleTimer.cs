using UnityEngine;

public class RotateAngleTimer : MonoBehaviour
{
	public float IntervalTime = 3.8f;
	public Vector3 RotationVector = new Vector3(0,0,360); // 1 full roation
	private bool _rotating = false;
	
	void Start () 
	{
		// First spin starts after one interval, then repeats every IntervalTime seconds.
		InvokeRepeating ("TriggerRotation", IntervalTime, IntervalTime);
	}
	
	void TriggerRotation()
	{
		// Each spin starts from zero rotation so the 359 check below ends it after about one full
		// turn.
		transform.localRotation = Quaternion.identity;
		_rotating = true;
	}

	void Update () 
	{
		if(!_rotating)
		{
			return;
		}

		transform.Rotate(RotationVector * Time.deltaTime);

		// With 360 degrees per second, a spin lasts about one second; a slow frame can wrap past
		// 359 to a small angle and keep it spinning another turn.
		if(transform.localRotation.eulerAngles.z > 359)
		{
			_rotating = false;
		}
	}
	
	void OnDestroy()
	{
		CancelInvoke("TriggerRotation");
	}
}
