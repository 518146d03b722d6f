using UnityEngine;

/// <summary>
/// Character screen state.
/// This object is used to capture the "state" of a given screen. A state refers to a specific time of that screen in which comparison of the ScreenState
/// object is called to determine whether a state change has occurred and do specific things based in those comparisons. 
/// 
/// It is up to the derived class of ScreenState to define operator overloads to do the comparisons. 
/// </summary>
public class CharacterScreenState : ScreenState {
	public bool showUnlockDonkeyPrompt;
	public bool isEnergyGaugeOpen;

	public CharacterScreenState (int data) : base(data)
	{
	}

	/// <summary>
	/// Equal only when the other state is a CharacterScreenState whose two flags both match and the
	/// base comparison agrees; a difference in either flag counts as a state change.
	/// </summary>
	public override bool Equals(ScreenState other)
	{
		if(other == null)
			return false;			//If other is null, we have changed in state.
		
		CharacterScreenState stateOther = other as CharacterScreenState;
		
		if(stateOther == null)
			return false;			//If we can't cast other, we need to evolve our state.
		
		//Compare any of the unique properties our derived class has
		if(this.isEnergyGaugeOpen != stateOther.isEnergyGaugeOpen)
			return false;

		if(this.showUnlockDonkeyPrompt != stateOther.showUnlockDonkeyPrompt)
			return false;

		return base.Equals(other);
	}
}
