/*
 * Sets up the music box game's UI. It registers itself with the game controller, waits for the
 * tutorial and then for the spawned pre-game counter to finish, and animates the UI in with score
 * and counters. After 0.3 seconds it moves the game prefab to the note spawn point and starts the
 * game. FinishUI and CancellPlaying animate the UI out and hide the counter; CancellPlaying also
 * cancels the game.
 */
using UnityEngine;
using System.Collections;

public class CharacterGameUI_MusicBox : BaseCharacterGameUI
{
    public CharacterGame_Musicbox game;
    public Vector3 prefabOffset;
    public GameObject counter;
    public Transform notesSpawnPos;
    AnimateUI_InOut animUI;
    
    IEnumerator Start()
    {
        base.Start();
        game = this.gameController as CharacterGame_Musicbox;

        game.UI = gameObject;
        game.UIControl = this;

        animUI = GetComponent<AnimateUI_InOut>();
        animUI.DisableAll();

        yield return StartCoroutine(ShowTutorial());
        counter = NGUITools.AddChild(this.gameObject, counter);

        // Polls once per frame until the counter reports it has finished.
        while (true)
        {
            yield return null;
            if (counter.GetComponent<PreGameCounter>().hasFinished)
                break;
        }

        animUI.SaveData();
        animUI.EnableAll();
        animUI.InAll();
        ShowScore();
        InstantiateCounters();

        yield return new WaitForSeconds(0.3f);
        gamePrefab.transform.position = notesSpawnPos.position;
        game.StartGame();
        game.IsRunning = true;
    }

    public void FinishUI()
    {
        animUI.OutAll();
        HideCounter();
    }

    public void CancellPlaying()
    {
        HideCounter();
        animUI.OutAll();
        game.CancellPlaying();
    }
}
