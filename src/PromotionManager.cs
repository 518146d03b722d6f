/*
 * Finds, after a saved game loads, the first promotion threshold the player's progress has not yet
 * passed, and reports it as the next promotion level.
 */
using UnityEngine;

public class PromotionManager : MonoBehaviour
{
    private int nextPromoIndex;

    void Start()
    {
        MessageManager.RegisterListener(new Listener(MessageID.OnFinishLoadSaveGame, this.gameObject, "Setup"));
    }

    private void Setup()
    {
        nextPromoIndex = 0;
        // This skips each threshold that progress strictly exceeds. With progress 4.2, the index
        // stops at 1, which is 5.5.
        while(nextPromoIndex < donkeySuperDealPromoLevels.Length && PlayerProgress > donkeySuperDealPromoLevels[nextPromoIndex])
        {
            nextPromoIndex++;
        }
    }

    private float PlayerProgress
    {
        get
        {
            return Player.Instance._XPThisLevel + Player.Instance.Level;
        }
    }

    private float GetNextPromoLevel()
    {
        if(nextPromoIndex < donkeySuperDealPromoLevels.Length)
        {
            return donkeySuperDealPromoLevels[nextPromoIndex];
        }
        // Once every threshold is passed, this value is returned so that no progress ever reaches
        // it.
        return float.MaxValue;
    }

    public float[] donkeySuperDealPromoLevels = new float[]{3.5f, 5.5f, 7.5f};
}
