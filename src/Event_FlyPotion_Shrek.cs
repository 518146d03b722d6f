/*
 * Runs the same fly event as the Donkey version but for Shrek, with a 5-second wait before Finish
 * awards xp, triggers energy processing, sends FLY_END and returns to the character screen.
 */
using UnityEngine;

public class Event_FlyPotion_Shrek : MiniGameBaseEvent {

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
        // This is scheduled before the useParticle early return, so the event finishes even
        // without a particle effect.
        Invoke("Finish", 5f);

        if (!useParticle) return;
        GameObject gParticle = Instantiate(particlePrefab) as GameObject;
        // Needs a GameObject named CharacterNode; the particle's world position is set to the
        // origin after parenting.
        gParticle.transform.parent = GameObject.Find("CharacterNode").transform;
        gParticle.transform.position = Vector3.zero;
    }

    public void Finish() {
        Player.Instance.AddXP(xp, 1);
        LateAddEnergy();
        Message msg = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FLY_END.ToString());
        MessageManager.SendToListeners(msg);
        ScreenManager.Instance.SetScreen(ScreenType.CharacterScreen, 0);
        Debug.Log("Event - Fly Shrek - Finished");
    }
}
