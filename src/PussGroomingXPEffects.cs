using UnityEngine;
using System.Collections;

/// <summary>
/// This script displays XP increases on the floating tooltips associated with the different stages of care
/// </summary>
public class PussGroomingXPEffects : MonoBehaviour {
    
    private PussGroomingInteraction pussInteraction;
    
    public SimplePool textPool;
    public Transform spawnPosition;
    
    private int _percentageAtStart = 0;
    
    private bool _canShowScore = true;
    
	void OnEnable() 
    {
        // Requires a PussGroomingInteraction on the same GameObject.
        pussInteraction = GetComponent<PussGroomingInteraction>();
        pussInteraction.OnXPAdded.AddListener(OnXpAdded);
        pussInteraction.OnMaxXPReached.AddListener(OnMaxXPReached);
    }
    
    IEnumerator Start()
    {
        //Need to wait for XPbar to recieve initial values before getting starting XP percentage
        yield return new WaitForSeconds(1.0f);
        // Until this runs, differences are measured from 0.
        _percentageAtStart = pussInteraction.percentageAtStart;
    }

    /// <summary>
    /// Displays standard XP increases as the user cleans the different parts of the cat
    /// </summary>
    void OnXpAdded(PussGroomingInteraction.ObjectType type, int currentPercentage)
    {
        // Measured against the value captured at start, not the previous event, so each label
        // shows the cumulative change. No change means no label.
        int xpPercentageDifference = _percentageAtStart - currentPercentage;    

        if (xpPercentageDifference == 0)
        {
            return; 
        }
        
        // At most one label per 0.6s. Events inside that window are dropped, not queued.
        if (!_canShowScore)
        {
            return; 
        }
        
        MovingFadedLabel movingLabel =  textPool.CreateObject(spawnPosition.position, Quaternion.identity).GetComponent<MovingFadedLabel>();
        // The label goes to its parent's position, whatever position CreateObject was given.
        movingLabel.transform.position = movingLabel.transform.parent.position;
        movingLabel.SetLabel(xpPercentageDifference.ToString());
        movingLabel.Reset();
        movingLabel.ResetMoveValue();
        movingLabel.Scaling = 1.6f;
        movingLabel.moveBy.y = 0.3f;
        movingLabel.Animate();  
        
        StartCoroutine("ShowDelay");
    }

    //Used to add a delay to show xp scores
    IEnumerator ShowDelay()
    {
        _canShowScore = false; 
        yield return new WaitForSeconds(0.6f);
        _canShowScore = true;
    }
    
    /// <summary>
    /// Displays the XP bonus
    /// </summary>
    void OnMaxXPReached(PussGroomingInteraction.ObjectType type, int xp)
    {
        // The bonus label ignores the throttle, is larger and does not drift upward.
        MovingFadedLabel movingLabel =  textPool.CreateObject(spawnPosition.position, Quaternion.identity).GetComponent<MovingFadedLabel>();
        movingLabel.transform.position = movingLabel.transform.parent.position;
        movingLabel.SetLabel(xp.ToString());
        movingLabel.Reset();
        movingLabel.ResetMoveValue();
        movingLabel.Scaling = 2.0f;
        movingLabel.moveBy.y = 0.0f;
        movingLabel.Animate();  
    }
}
