using UnityEngine;

public class ExitGameDialog : MessageBoxBase {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Unity ignores Application.Quit when running in the editor.
    /// </summary>
    public override bool OnOK()
    {
        Application.Quit();
        return true;
    }

    public override bool OnCancel()
    {
        return true;
    }
}
