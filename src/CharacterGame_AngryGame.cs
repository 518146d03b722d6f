/*
 * Drives the angry mini-game. Start sends the start animation event and subscribes AnimEvent to
 * animation callbacks. A "Spit" callback spawns two spits, shakes the camera and shows the UI
 * pattern. Gold and XP gains trigger a roar chosen by progress, while XP loss triggers the
 * wrong-answer roar. Finishgame closes the UI, picks a good or bad ending, records results and
 * destroys the object after a delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterGame_AngryGame:BaseCharacterGame
{
    CharacterGameUI_AngryGame UIControl;
    public SpitCreator spitSpawn;

    Listener l;

	// Use this for initialization
	void Start () 
    {
        base.Start();

        Message m = new Message(this.gameObject, MessageID.AnimEvent,Character.AnimEvent.ANGRYGAME_START.ToString());
        MessageManager.SendToListeners(m);

        UIControl = UI.GetComponent<CharacterGameUI_AngryGame>();

        l = new Listener(MessageID.AnimatonEventCallback, this.gameObject, "AnimEvent");
        MessageManager.RegisterListener(l);
	}

    void OnDestroy()
    {
        MessageManager.UnregisterListener(l);
    }

    void AnimEvent(Message m)
    {
        // Logs on every callback, but only the "Spit" value acts.
        Debug.Log("Time to spit");
        if (m.MessageValue == "Spit")
        {
            spitSpawn.Spit();
            spitSpawn.Spit();
            // Shakes the main camera by 0.05 units in x and y for 3 seconds.
            iTween.ShakePosition(Camera.main.gameObject,new Vector3(0.05f,0.05f,0),3f);

            UIControl.ShowPattern();
        }
    }

    float timeHolder = 0;
    
    public override void Finishgame()
    {
        UIControl.FinishPlaying();


        // The good ending needs strictly more than 85 percent of maxGameXP. With maxGameXP 100, 86
        // XP gets the good ending and 85 gets the bad one.
        if(currentXP > maxGameXP * .85f)
        {
            Message m = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYGAME_END_GOOD.ToString());
            MessageManager.SendToListeners(m);
        }
        else
        {
            Message m = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYGAME_END_BAD.ToString());
            MessageManager.SendToListeners(m);
        }

        SetResults();
        Destroy(this.gameObject,3.5f);
    }

    void RoarRight()
    {
        // Below half of maxGameXP, Random.Range(0, 2) returns 0 or 1, giving an even pick between
        // roar 1 and roar 2. Otherwise Random.Range(0, 10) > 3 holds for 4 to 9, so roar 3 plays
        // six times in ten and roar 2 the rest.
        if (currentXP < (maxGameXP/2))
        {
            if (Random.Range(0, 2) == 1)
            {
                Message m = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYGAME_ROAR_1.ToString());
                MessageManager.SendToListeners(m);
            }
            else
            {
                Message m = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYGAME_ROAR_2.ToString());
                MessageManager.SendToListeners(m);
            }
        }
        else if(Random.Range(0,10) > 3)
        {
            Message m = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYGAME_ROAR_3.ToString());
            MessageManager.SendToListeners(m);
        }
        else
        {
            Message m = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYGAME_ROAR_2.ToString());
            MessageManager.SendToListeners(m);
        }

    }

    void RoarWrong()
    {
        Message m = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYGAME_ROAR_0.ToString());
        MessageManager.SendToListeners(m);
    }

    public void ReactToGold()
    {
        RoarRight();
    }

    public void ReactToAddXp()
    {
        RoarRight();
    }

    public void ReactToLoseXp()
    {
        RoarWrong();
    }
}
