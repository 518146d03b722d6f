/*
 * Runs a scripted event with no player input, as a fixed timeline of delayed calls. Start sends
 * FIONA_START, waits 5 seconds, spawns the scale transition, and hands off to Hide. Timed from
 * Hide: kiss sounds at 2, 3 and 4 seconds; the camera move and the Shrek animation at 3; the
 * kisses appear and the transition scales up at 4. HideAgain at 8 scales down again, and at 11 the
 * kisses are shown again while MoveCameraBack hides them and restores the camera. FinishEvent at
 * 13 destroys the transition, awards xp, triggers energy processing and returns to the character
 * screen.
 */
using UnityEngine;
using System.Collections;

public class Event_FionasFavor_Shrek : MiniGameBaseEvent {

    [Header("Fade Stuff")]
    public ParralaxCameraEffect mainCam;
    public Vector3 finalCameraPos;
    public GameObject transitionPrefab;
    public NewScaleTransition scaleTransition;

    [Header("Audio")]
    public AudioClip fionaAudio;
    public AudioClip[] kissesSFX;

    [Header("Kisses")]
    public GameObject[] kisses;

    private AnimateUI_InOut animUI;

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, which lets the 5-second wait sit inline.
    /// </summary>
    private IEnumerator Start() {
        ResultScreenData.characterGameType = gameType;

        if (backgroundMusic != null) {
            SoundManager.Instance.PlayMusic(backgroundMusic, loopBackGroundMusic);
        }

        //Animate UI in
        animUI = GetComponent<AnimateUI_InOut>();
        animUI.DisableAll();
        animUI.SaveData();
        animUI.EnableAll();
        animUI.InAll();

        //Trigger Animation
        Message msg = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FIONA_START.ToString());
        MessageManager.SendToListeners(msg);
        NGUITools.PlaySound(fionaAudio);

        // Replaces any inspector value for mainCam with the scene's ParralaxCameraEffect, which
        // MoveCamera and MoveCameraBack use.
        mainCam = FindObjectOfType<ParralaxCameraEffect>();

        yield return new WaitForSeconds(5f);

        // Placed at the first registered UIRoot, so at least one UIRoot must exist in the scene.
        GameObject transition = Instantiate(transitionPrefab, UIRoot.list[0].transform.position, Quaternion.identity) as GameObject;
        scaleTransition = transition.GetComponent<NewScaleTransition>();
        StartEvent();
    }

    private void ShowKisses() {
        

        foreach (GameObject g in kisses) {
            g.SetActive(true);
            Vector3 tempPos = g.transform.localPosition;
            // The integer overload of Random.Range excludes its upper bound, so the offsets run
            // from -30 to 29. The float scale offsets on the following lines include both ends.
            tempPos.x += Random.Range(-30, 30);
            tempPos.y += Random.Range(-30, 30);
            Vector3 tempRot = g.transform.rotation.eulerAngles;
            tempRot.z += Random.Range(-30, 30);
            Vector3 tempScale = g.transform.localScale;
            tempScale.x += Random.Range(-0.1f, 0.1f);
            tempScale.y += Random.Range(-0.1f, 0.1f);
            tempScale.z += Random.Range(-0.1f, 0.1f);

            // The offsets are added to the current transform, so the second Show call moves each
            // kiss further from where the first call left it.
            g.transform.localPosition = tempPos;
            g.transform.rotation = Quaternion.Euler(tempRot);
            g.transform.localScale = tempScale;
        }
    }

    private void HideKisses() {
        foreach (GameObject g in kisses) {
            g.SetActive(false);
        }
    }

    private void KissSFX() {
        // The integer Random.Range excludes kissesSFX.Length, so the index stays in range for a
        // non-empty array.
        NGUITools.PlaySound(kissesSFX[Random.Range(0, kissesSFX.Length)]);
    }

    private void StartEvent() {
        // Invoke with a delay of 0 defers Hide to a later frame instead of calling it inline.
        Invoke("Hide", 0f);
    }

    private void Hide() {
        animUI.OutAll();
        scaleTransition.ScaleDown();
        Invoke("MoveCamera", 3f);
        Invoke("KissSFX", 2f);
        Invoke("KissSFX", 3f);
        Invoke("KissSFX", 4f);
        Invoke("Show", 4f);
        Invoke("SetAnim", 3f);
    }

    private void SetAnim() {
        Message msg = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FIONA_SHREKANIM.ToString());
        MessageManager.SendToListeners(msg);
    }

    private void Show() {
        ShowKisses();
        scaleTransition.ScaleUp();
    }

    private void MoveCamera() {
        mainCam.OverrideCameraPosition(finalCameraPos, new Vector3(0f, 0f, 200f));
        // Counted from MoveCamera, which runs 3 seconds after Hide, so HideAgain runs 8 seconds
        // after Hide.
        Invoke("HideAgain", 5f);
    }

    private void HideAgain() {
        scaleTransition.ScaleDown();
        Invoke("Show", 3f);
        Invoke("MoveCameraBack", 3f);
    }

    private void MoveCameraBack() {
        HideKisses();
        mainCam.CancelCameraOverridePosition();
        Invoke("FinishEvent", 2f);
    }

    private void FinishEvent() {


        Destroy(scaleTransition.gameObject);

        Message msg = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FIONA_END.ToString());
        MessageManager.SendToListeners(msg);

        Player.Instance.AddXP(xp, 1);
        ScreenManager.Instance.SetScreen(ScreenType.CharacterScreen, 0);
        LateAddEnergy();
        Debug.Log("Event - Fionas Favor - Finished");
    }

    private void Update() {

    }

}
