/*
 * Ties the frog balloon game to its UI. Cancelling runs the base cancel and then finishes 1.5
 * seconds later. Finishing calls the UI's final explode and FinishUI, records results and destroys
 * this object after 2 seconds.
 */
using UnityEngine;

public class CharacterGame_FrogBalloon : BaseCharacterGame
{
    public CharacterGameUI_FrogBalloon UIControl;
	// Use this for initialization
	void Start () 
    {
        base.Start();

        UIControl = UI.GetComponent<CharacterGameUI_FrogBalloon>();
	}

    public override void CancellPlaying()
    {
        base.CancellPlaying();
        Invoke("Finishgame", 1.5f);
    }

    public override void Finishgame()
    {
        UIControl.FinalExplode();
        UIControl.FinishUI();
        SetResults();
        Destroy(this.gameObject,2f);
    }
}
