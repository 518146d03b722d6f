/*
 * Runs the Donkey Fiona favor event as a timed sequence. Start sets the result type, plays
 * optional music, animates the UI in and broadcasts FIONA_START, then after five seconds
 * broadcasts one of two variant animations. Delayed calls run FinishUI, which hides the UI and
 * grants energy and XP, then FinishEvent one second later, which broadcasts FIONA_END and returns
 * to the character screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Starts the fionas Donkey event.
/// </summary>
public class Event_FionasFavor_Donkey : MiniGameBaseEvent
{	
	public AudioClip fionaAudio;

	AnimateUI_InOut animUI;
	
	IEnumerator Start()
	{
		ResultScreenData.characterGameType = gameType;
		
		if(backgroundMusic != null)
			SoundManager.Instance.PlayMusic(backgroundMusic, loopBackGroundMusic);
		
		// Animating the UI
		animUI = GetComponent<AnimateUI_InOut>();
		animUI.DisableAll();
		animUI.SaveData();
		animUI.EnableAll();
		animUI.InAll();
		
		MessageManager.SendToListeners(new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FIONA_START.ToString()));
		
		NGUITools.PlaySound(fionaAudio);
		
		yield return new WaitForSeconds(5);

		// Integer Random.Range excludes the upper bound 2, so this is an even choice between 0 and
		// 1.
		if(Random.Range(0,2) == 0)
		{
			MessageManager.SendToListeners(new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FIONA_DONKEY_TYPE1.ToString()));
			// Type1 finishes faster, at 2 s and 3 s instead of 6 s and 7 s.
			Invoke("FinishUI", 2.0f);
			Invoke("FinishEvent", 3.0f);
		}
		else
		{
			MessageManager.SendToListeners(new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FIONA_DONKEY_TYPE2.ToString()));
			Invoke("FinishUI", 6.0f);
			Invoke("FinishEvent", 7.0f);
		}
	}
	
	void FinishUI()
	{
		animUI.OutAll();
		
		LateAddEnergy();
		
		Player.Instance.AddXP(xp,1);
	}
	
	void FinishEvent()
	{
		Message msg = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.FIONA_END.ToString());
		MessageManager.SendToListeners(msg);
		
		ScreenManager.Instance.SetScreen(ScreenType.CharacterScreen);
			
		Debug.Log("Event - Fionas Favor - Finished");
	}
	
	
}
