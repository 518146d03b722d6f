/*
 * Runs the get-fit game around its UI. StartInteraction marks the game running and reveals the
 * first side. Mistake plays the mistake animation and, after mistakeDelay, shows a side again if
 * the game is still running. Cancel and finish both record results, send the end animation, close
 * the UI and destroy this object after 2 seconds.
 */
using UnityEngine;

public class CharacterGame_GetFit : BaseCharacterGame
{
    public CharacterGameUI_GetFit UIControl;

    public bool isOnMistake;

    public float strechDelay;
    public float mistakeDelay;

    [Header("Particle")]
    public GameObject particlePrefab;
    public bool useParticle;

    // Use this for initialization
    void Start()
    {
        base.Start();
        // The particle is spawned only when useParticle is set. It is parented under the scene
        // object named CharacterNode and placed at the world origin.
        if (!useParticle)
            return;
        GameObject go = Instantiate(particlePrefab) as GameObject;
        go.transform.parent = GameObject.Find("CharacterNode").transform;
        go.transform.position = Vector3.zero;
    }
         
    public void StartInteraction()
    {
        IsRunning = true;
        UIControl.RevealFirstSide();
    }

    public void Mistake()
    {
        Message m = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.GETFIT_MISTAKE.ToString());
        MessageManager.SendToListeners(m);
           
        isOnMistake = true;
        Invoke("ResumeDelayed",mistakeDelay);
    }

    public override void CancellPlaying()
    {
        base.CancellPlaying();
        SetResults();

        Debug.Log("This has beens called!");

        Message m = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.GETFIT_END.ToString());
        MessageManager.SendToListeners(m);
            
        // Drops any pending delayed calls, so neither runs during the 2-second teardown.
        CancelInvoke("StartInteraction");
        CancelInvoke("ResumeDelayed");
        UIControl.FinishUI();
        Destroy(this.gameObject,2f);
    }

    void ResumeDelayed()
    {
        if (!IsRunning)
            return;
               
        isOnMistake = false;
        UIControl.ShowSide();
    }

    public override void Finishgame()
    {
        SetResults();
        
        UIControl.FinishUI();

        Message m = new Message(this.gameObject, MessageID.AnimEvent, Character.AnimEvent.GETFIT_END.ToString());
        MessageManager.SendToListeners(m);
        Destroy(this.gameObject, 2f);
    }
}
