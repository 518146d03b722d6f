/*
 * Binds a checkbox to one debug log category: it shows the saved state and writes changes back.
 * SetDebugType must run before OnToggle, or the toggle acts on the enum's default value.
 */
using UnityEngine;

public class DebugLogToggle : MonoBehaviour 
{
	WelteTix.DebugType debugType;

	void Start () 
	{

	}
	
	void Update () 
	{

	}

	public void SetDebugType( WelteTix.DebugType debugType )
	{
		this.debugType = debugType;
		UIToggle toggle = GetComponent<UIToggle>();
		toggle.value = WelteTix.DebugLog.GetEnabled( debugType );

		UILabel label = GetComponentInChildren<UILabel>();
		label.text = "DebugLog: " + debugType.ToString();
	}

	public void OnToggle()
	{
		UIToggle toggle = GetComponent<UIToggle>();
		WelteTix.DebugLog.SetEnabled( debugType, toggle.value );
	}
}
