/// <summary>
/// Holds one level's settings: ordering, rotation and flip toggles, progress options, time bonus
/// and penalty, coin and XP rewards.
/// </summary>
public class MagicMirrorStageData
{
	public int Level;
	public bool ButtonOrder;
	public bool TargetOrder;
	public bool ButtonRotation;
	public bool ButtonFlip;
	
	public bool ButtonsDisappearingWithProgress;
	public bool RearrangeButtonsWithProgress;
	
	public float RoundCompleteTimeBonus;
	public int NumCoinsReward;
	
	public float TimeDeductedForWrongAnswer;
	
	public int RoundXP;
}
