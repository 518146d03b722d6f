/*
 * Runs a timed scratch-itch event for Donkey. Start sends SCRATCHITCH_START and can attach a
 * particle effect; after 5 seconds, Finish awards xp, triggers energy processing, sends
 * SCRATCHITCH_END and returns to the character screen.
 */
using UnityEngine;

public class Event_ScratchItch_Donkey : MiniGameBaseEvent {

    [Header("Particle")]
    public bool useParticle;
    public GameObject particlePrefab;

    // Use this for initialization
    private void Start() {
        ResultScreenData.characterGameType = gameType;
        if (backgroundMusic != null) {
            SoundManager.Instance.PlayMusic(backgroundMusic, loopBackGroundMusic);
        }
        Message msg = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.SCRATCHITCH_START.ToString());
        MessageManager.SendToListeners(msg);
        // This is scheduled before the particle branch so that the early return cannot skip
        // Finish.
        Invoke("Finish", 5f);

        if (!useParticle) return;
        GameObject gParticle = Instantiate(particlePrefab) as GameObject;
        // Needs a GameObject named CharacterNode; the particle is then placed at the world origin.
        gParticle.transform.parent = GameObject.Find("CharacterNode").transform;
        gParticle.transform.position = Vector3.zero;
    }

    public void Finish() {
        Player.Instance.AddXP(xp, 1);
        LateAddEnergy();
        Message msg = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.SCRATCHITCH_END.ToString());
        MessageManager.SendToListeners(msg);
        ScreenManager.Instance.SetScreen(ScreenType.CharacterScreen, 0);
        Debug.Log("Event - Scratch Itch Donkey - Finished");
    }
}
