using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ParralaxCameraEffect : MonoBehaviour 
{
	public static GameObject camera3DInstance;
	public bool _debug = false;

	public float _PivotDist = 5f;

	public static float _MaxTheta = 15f*3.14f/180f;
	public static float _MaxPhi = 15f*3.14f/180f;
	
	private Vector3 _PivotPos;


	private float theta = 0f;
	private float phi = 0f;
	
	
	[Range (-20f, 20f)]
	public float debugTheta = 0f;
	[Range (-20f, 20f)]
	public float debugPhi = 0f;
	
	
	void Awake()
	{
		_PivotPos = this.transform.position + this.transform.forward*_PivotDist;
	}

	void Start () 
	{
		camera3DInstance = this.gameObject;
		
		LowPassFilterFactor =  AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;;
		lowPassValue = Input.acceleration;

		#if !(UNITY_EDITOR || UNITY_WEBPLAYER)
		if( !SystemInfo.supportsAccelerometer )
		{
			WelteTix.DebugLog.Info("No accelerometer - disable component", WelteTix.DebugType.System);
			this.enabled = false;
		}
		#else
		WelteTix.DebugLog.Info("Platform doesnot support accelerometer - disable component", WelteTix.DebugType.System);
		enabled = false;
		#endif
		
		if( SystemModule.Instance != null && SystemModule.Instance.IsDebugDevice )
			this.enabled = false;		
	}
	
	// Clamps to max
	private float tanh(float x){
		float e2x = Mathf.Pow(2.71828f, -2f*x); 
		return (1-e2x)/(1+e2x);
	}
	
	void FixedUpdate () 
	{
		UpdateLowPassFilterAccelerometer();
		
		if( cameraOverride )
			return;
		
		theta = lowPassValue.z + 0.8f;
		phi = lowPassValue.x;

		float fastness = 0.3f;
		theta *= fastness;
		phi *= fastness;

		
		theta = _MaxTheta*tanh(theta/_MaxTheta);
		phi =_MaxPhi*tanh(phi/_MaxPhi);
		
		if( _debug )
		{
			theta = debugTheta*3.14f/180f;
			phi = debugPhi*3.14f/180f;	
		}		

		
		theta+=1.57f;
		

		Vector3 p = _PivotPos;
		float st=Mathf.Sin(theta);
		Vector3 d = new Vector3();
		d.x=(_PivotDist*st*Mathf.Cos(-phi));
		d.y=(_PivotDist*st*Mathf.Sin(-phi));
		d.z=-(_PivotDist*Mathf.Cos(theta));
		p.x += d.y;
		p.y += d.z;
		p.z += -d.x;
		transform.position=p;
		
		transform.LookAt(_PivotPos);		
	}
	
	private bool cameraOverride;
	private Vector3 restorePosition;
	public void OverrideCameraPosition(Vector3 position, Vector3 lookAt)
	{
		restorePosition = transform.localPosition;
		transform.localPosition = position;
		transform.LookAt(lookAt);
		cameraOverride = true;
	}
	
	public void CancelCameraOverridePosition()
	{
		cameraOverride = false;
		transform.localPosition = restorePosition;
	}
	
	
	
	
	// ACCELEROMETER FILTERING /////////////////////////////////////////////////////////////////////////
	float AccelerometerUpdateInterval = 1.0f / 60.0f; 
	float LowPassKernelWidthInSeconds = 0.180f;
	float LowPassFilterFactor = 0.08f;
	public Vector3 lowPassValue = Vector3.zero;
	void UpdateLowPassFilterAccelerometer()
	{
		if( !_debug )
		{
			lowPassValue = Vector3.Lerp(lowPassValue, Input.acceleration, LowPassFilterFactor);
		}
	}
	
	public static void SetMaxHorizontal(float maxPhi)
	{
		_MaxPhi = maxPhi * 3.14f / 180f; 
	}
	
	public static void SetMaxVertical(float maxTheta)
	{
		_MaxTheta = maxTheta * 3.14f / 180f;
	}
}
