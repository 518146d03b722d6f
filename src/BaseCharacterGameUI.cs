/*
 * Spawns the mini-game prefab at the world origin, links it back to this UI, and gives subclasses
 * helpers for counters, the tutorial and the score label. Start sets the controller's UIScript and
 * IsRunning, and finds the MiniGameItem through the setupData of the CharacterMiniGameScreen
 * parent. miniGameCounter is assigned only in InstantiateCounters, so a subclass must call it
 * before the game updates any counter. ShowTutorial is a coroutine that yields every frame until
 * the spawned tutorial reports hasFinished.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIWidget))]
public class BaseCharacterGameUI : MonoBehaviour {
    public CharacterMiniGameScreen.CharacterGameType CharacterGameType;

    public GameObject gamePrefab;
    public BaseCharacterGame gameController;

    [Header("Progress Bar Objects")]
    public GameObject progressBarPrefab;
    public GameObject barsPosition;
    //Progress Bar UI Sprites
    [Header("Progress bar UISprites")]
    public GameProgressBar progressBar;

    //Time and gold display
    [Header("Game Counter")]
    private GameObject counterHolder;
    public GameObject miniGameCounterPrefab;
    public MiniGameCounters miniGameCounter;

    [Header("Tutorial")]
    public BaseCharacterGameTutorial tutorialPrefab;

    [Header("Score Labels")]
    public UILabel scoreLabel;
    public UILabel highScoreLabel;

    public UIWidget scoreParentWidget;

    public void Start() {
        AnchorMe();

        //Instantiate the game prefab
        
        gamePrefab = Instantiate(gamePrefab, Vector3.zero, Quaternion.identity) as GameObject;
        // From here on, gamePrefab refers to the spawned instance rather than the asset, and
        // UpdateScore reads currentScore from that instance.
        gamePrefab.transform.parent = null;  //Unparent this for a second to set some values
        gamePrefab.transform.position = Vector3.zero;    //Move back to centre 0,0,0
      
        //try to scale this to be the same size as before we unparented it
        gamePrefab.transform.localScale = new Vector3(1, 1, 1);

        gameController = gamePrefab.GetComponent<BaseCharacterGame>();
        // Assigning through the property sends the stop-animation message; the game's tick stays
        // idle until a subclass sets IsRunning to true.
        gameController.IsRunning = false;
        gamePrefab.GetComponent<BaseCharacterGame>().UIScript = this;

        //we now need to get the MiniGame item for the current minigame
        CharacterMiniGameScreen screen = NGUITools.FindInParents<CharacterMiniGameScreen>(gameObject);
        // Needs a CharacterMiniGameScreen among this object's parents, because screen is
        // dereferenced without a null check.
        gameController.MiniGameItem = GameModule.Instance.GameItemDatabase.GetItem(screen.setupData);        
    }

    public void AnchorMe() {
        // Anchors this widget to its parent's transform; this relies on the UIWidget that
        // RequireComponent guarantees.
        gameObject.GetComponent<UIWidget>().SetAnchor(transform.parent);
    }

    //Counter Methods

    protected GameObject InstantiateCounters() {
        //Finally, add the counters
        counterHolder = new GameObject("CounterHolder");
        // The holder uses this object's layer and gets a widget that starts at alpha 0 and fades
        // to 1 over one second. HideCounter fades it back to 0 over 0.6 seconds.
        counterHolder.layer = gameObject.layer;
        counterHolder.transform.parent = transform;
        counterHolder.transform.position = Vector3.zero;
        counterHolder.transform.localScale = Vector3.one;
        counterHolder.AddComponent<UIWidget>();
        counterHolder.GetComponent<UIWidget>().alpha = 0f;
        TweenAlpha.Begin(counterHolder, 1f, 1f);
        //End of adding counter holder

        //Now instantiate the counter prefab
        GameObject miniGameCounters = NGUITools.AddChild(gameObject, miniGameCounterPrefab);
        // The counters are added as a child of this object and then moved under the holder, so the
        // holder's fade also applies to them.
        miniGameCounters.transform.parent = counterHolder.transform;
        miniGameCounters.transform.position = barsPosition.transform.position;


        miniGameCounter = miniGameCounters.GetComponent<MiniGameCounters>();

        //Setup Counters
        miniGameCounter.SetTime(gameController.maxTime);
        // The time display starts at maxTime, which is the remaining time when zero seconds have
        // elapsed.
        miniGameCounter.SetGold(0);
        miniGameCounter.SetXP(0);

        return miniGameCounters;
    }

    public void HideCounter() {
        TweenAlpha.Begin(counterHolder, .6f, 0f);        
    }

    //Tutorial methods
    protected bool HasTutorial() {
        if (tutorialPrefab != null) {
            return true;
        } 

        return false;
    }

    protected IEnumerator ShowTutorial() {
        // This step is skipped when no tutorial prefab is set or when the Player records show the
        // tutorial as already played for this game type.
        if (HasTutorial() && !HasPlayedTutorial()) {

            // Overwrites the prefab field with the spawned instance; a second call would therefore
            // clone the instance, not the asset.
            tutorialPrefab = NGUITools.AddChild(gameObject, tutorialPrefab.gameObject).GetComponent<BaseCharacterGameTutorial>();
            tutorialPrefab.Setup(CharacterGameType);

            // Polls once per frame, so the caller's coroutine resumes on the first frame after
            // hasFinished becomes true.
            while (true) {
                yield return null;
                //What happens when the tutorial finishes plays out
                if (tutorialPrefab.hasFinished) {
                    break;
                }
            }
        }
    }

    private void SetTutorialAsPlayed() {
        Player.Instance.characterGameTutorialCompletedDict[CharacterGameType] = true;
    }

    public bool HasPlayedTutorial() {
        return Player.Instance.characterGameTutorialCompletedDict[CharacterGameType];    
    }

    public void ShowScore() {
        scoreLabel.text = "0";
    }

    public void HideScore() {
        // Needs a TweenAlpha component on scoreParentWidget and plays it backwards to fade the
        // score out.
        scoreParentWidget.GetComponent<TweenAlpha>().PlayReverse();

    }

    public void UpdateScore() {
        scoreLabel.text = gamePrefab.GetComponent<BaseCharacterGame>().currentScore.ToString();
    }
}
