/*
 * Holds the game type, xp reward and music that scripted events share, and LateAddEnergy sends the
 * ProcessEnergyFromMiniGame message.
 */
using UnityEngine;

public class MiniGameBaseEvent : MonoBehaviour {    
    public CharacterMiniGameScreen.CharacterGameType gameType;
	/// <summary>
	/// Each event in these files passes this value to Player.AddXP in its finishing method.
	/// </summary>
	public int xp;

    public string eventName = string.Empty;

    //audio
    [Header("Audio")]
    public AudioClip backgroundMusic;
    public bool loopBackGroundMusic;

    protected void LateAddEnergy() {

        Message msg = new Message(gameObject, MessageID.ProcessEnergyFromMiniGame);
        MessageManager.SendToListeners(msg);
    }    
}
