using UnityEngine;

public class MiniGameScreen : ScreenBase 
{
    public GameObject MagicMirrorPrefab;

    private GameObject MinigameObject;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnEnable()
    {
        if (MinigameObject == null)
        {
            // Created once per enable; the reference is cleared on disable, so a fresh copy is made
            // even if enabled again before the destroy has taken effect.
            MinigameObject = NGUITools.AddChild(gameObject, MagicMirrorPrefab);
        }
    }

    public void OnDisable()
    {
        if (MinigameObject != null)
        {
            // Destroyed on disable so each opening starts a fresh minigame.
            GameObject.Destroy(MinigameObject);
            MinigameObject = null;
        }
    }
}
