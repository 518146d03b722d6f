using UnityEngine;

public class RotateAngleTimer : MonoBehaviour
{
	public float IntervalTime = 3.8f;
	public Vector3 RotationVector = new Vector3(0,0,360); // 1 full roation
	private bool _rotating = false;
	private float _spunAngle = 0f;
	
	void Start () 
	{
		// First spin starts after one interval, then repeats every IntervalTime seconds.
		InvokeRepeating ("TriggerRotation", IntervalTime, IntervalTime);
	}
	
	void TriggerRotation()
	{
		// Each spin starts from zero rotation and the 359 check below ends it after about one full
		// turn.
		transform.localRotation = Quaternion.identity;
		_spunAngle = 0f;
		_rotating = true;
	}

	void Update () 
	{
		if(!_rotating)
		{
			return;
		}

		transform.Rotate(RotationVector * Time.deltaTime);
		_spunAngle += Mathf.Abs(RotationVector.z * Time.deltaTime);

		// With 360 degrees per second, a spin lasts about one second; the turned angle is summed
		// so a frame that wraps past 359 still ends the spin.
		if(_spunAngle > 359)
		{
			_rotating = false;
		}
	}
	
	void OnDestroy()
	{
		CancelInvoke("TriggerRotation");
	}
}
