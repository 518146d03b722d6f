/*
 * Runs a timed fly event for Donkey. Start sends FLY_START, plays the music if it is set, and can
 * attach a particle effect. After 9 seconds, Finish awards xp, triggers energy processing, sends
 * FLY_END and switches to the character screen.
 */
using UnityEngine;

public class Event_FlyPotion_Donkey : MiniGameBaseEvent {

    [Header("Particle")]
    public bool useParticle;
    public GameObject particlePrefab;	

    private void Start() {
        ResultScreenData.characterGameType = gameType;


        if (backgroundMusic != null) {
            SoundManager.Instance.PlayMusic(backgroundMusic, loopBackGroundMusic);
        }

        Message msg = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FLY_START.ToString());
        MessageManager.SendToListeners(msg);
        // This is scheduled before the particle early return, so Finish runs whether or not
        // useParticle is set.
        Invoke("Finish", 9f);

        if (!useParticle) return;
        GameObject gParticle = Instantiate(particlePrefab) as GameObject;
        // Needs a GameObject named CharacterNode. The particle is moved to the world origin after
        // it is parented, not to the node's own position.
        gParticle.transform.parent = GameObject.Find("CharacterNode").transform;
        gParticle.transform.position = Vector3.zero;
    }

	public void Finish() {
        Player.Instance.AddXP(xp, 1);
        LateAddEnergy();
        Message msg = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FLY_END.ToString());
        MessageManager.SendToListeners(msg);
        ScreenManager.Instance.SetScreen(ScreenType.CharacterScreen, 0);
        Debug.Log("Event - Fly Donkey - Finished");
    }
}
