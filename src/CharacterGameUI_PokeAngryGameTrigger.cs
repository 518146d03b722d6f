/*
 * Runs a poke-to-anger mini-game. On Start it anchors the UI, sends a start animation event for
 * the configured tier, shows the tutorial for one character type, animates the UI in, subscribes
 * Poked to PokeCharacter messages and grants the game's XP up front. Each poke sends a body-part
 * animation event, adds rageEachHit and compares the total with rageNeeded. Reaching the target
 * sets finishingGame, which blocks further pokes, and ProceedToAngryGame then either opens a
 * tier-specific mini-game screen or cancels, depending on character type. Update draws currentRage
 * / rageNeeded on a clipped meter every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterGameUI_PokeAngryGameTrigger : BaseCharacterGameUI
{
	public string pokeName;

	[Header("Control")]
	public AngryGame_Tier angryGame_Tier;
	/// <summary>
	/// Once true, Poked ignores every message. CheckRage sets it when rage is full, and
	/// CancelPlaying sets it on cancel.
	/// </summary>
	public bool finishingGame;
	public Character currentCharacter;

	[Header("Rage Control")]
	public int rageEachHit;

	public int rageNeeded;
	public int currentRage;
	public bool callAngryGame;

	[Header("Meters")]
	public float meterValue;

	/// <summary>
	/// Panel whose clip offset slides to reveal the rage fill. Start stores its clip width in
	/// meterSize.
	/// </summary>
	public UIPanel meterSprite;
	public UISprite fillbar;
	public float meterSize;
	/// <summary>
	/// Start overwrites this with the fill bar's own color, so any inspector value is lost. Update
	/// blends from this color toward dangerZoneColor as rage rises.
	/// </summary>
	public Color fillbarOGColor;
	public Color dangerZoneColor;

	[Header("Particles")]
	public SimplePool hitParticles;

	[Header("XP")]
	public int experienceEachGame;

	[Header("Misc")]
	private AnimateUI_InOut animUI;

	Listener listener;
	Message message;

	/// <summary>
	/// Copy of the meter panel's base clip region, taken at Start. Its z component is the clip
	/// width used for the hidden starting offset.
	/// </summary>
	public Vector4 cliping;

	public enum AngryGame_Tier
	{
		AngryGame_Tier1,
		AngryGame_Tier2,
		AngryGame_Tier3,
	}

	IEnumerator Start()
	{
		// Anchor all widgets so we dont rely on ngui update
		AnchorMe();

		currentCharacter = GameModule.Instance.CurrentCharacter;
		currentCharacter.GetComponent<ModelEventHandler>().ForcePokeAngryTrigger();

		// The three tier checks are exclusive, so at most one start event is sent, matching
		// angryGame_Tier.
		if (angryGame_Tier == AngryGame_Tier.AngryGame_Tier1)
		{
			Message m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_START_TIER1.ToString());
			MessageManager.SendToListeners(m);
		}
		if (angryGame_Tier == AngryGame_Tier.AngryGame_Tier2)
		{
			Message m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_START_TIER2.ToString());
			MessageManager.SendToListeners(m);
		}
		if (angryGame_Tier == AngryGame_Tier.AngryGame_Tier3)
		{
			Message m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_START_TIER3.ToString());
			MessageManager.SendToListeners(m);
		}

		animUI = GetComponent<AnimateUI_InOut>();
		// The widgets stay disabled through the optional tutorial and the half-second wait.
		// SaveData runs only after that wait, just before the widgets are enabled and animated in.
		animUI.DisableAll();

		// Is tutorial ?
		if (GameModule.Instance.CurrentCharacter.GetCharacterType() == CharacterType.Shrek)
		{
			yield return StartCoroutine(ShowTutorial());
		}

		yield return new WaitForSeconds(0.5f);

		animUI.SaveData();
		animUI.EnableAll();
		animUI.InAll();

		// Pokes are handled only from this point, so a PokeCharacter message sent during the
		// tutorial or the wait is not received.
		listener = new Listener(MessageID.PokeCharacter, gameObject, "Poked");
		MessageManager.RegisterListener(listener);

		// Prepare Meters 
		cliping = meterSprite.baseClipRegion;
		// Offsetting by minus the clip width pushes the fill fully outside the clip. The meter
		// therefore starts empty, which matches the target Update computes at zero rage.
		meterSprite.clipOffset = new Vector2(-cliping.z, 0);
		meterSize = meterSprite.baseClipRegion.z;
		fillbarOGColor = fillbar.color;

		// XP is granted and tracked as soon as the game opens, whatever the outcome. A value of
		// zero or less skips both.
		if (experienceEachGame > 0)
		{
			Dictionary<string, string> eventData = new Dictionary<string, string>();
			eventData.Add("XP", experienceEachGame.ToString());
			MetricsManager.Instance.TrackEvent(MetricsManager.TrackingEvent.CharacterMiniGameResult, eventData);

			Player.Instance.AddXP(experienceEachGame);
		}
	}

	void OnEnable()
	{
	}

	void HitParticle()
	{
		hitParticles.CreateObjectAtMousePos();
	}

	public void Poked(Message m)
	{
		if (finishingGame)
			return;

		//Character : Shrek
		if (currentCharacter.GetCharacterType() == CharacterType.Shrek)
		{
			// intMessageValue selects the poked body part: 0 head, 1 left shoulder, 2 right
			// shoulder, 3 torso and 4 foot. Any other value sends no event but still adds rage
			// below.
			if (m.intMessageValue == 0)
			{
				HitParticle();

				m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_HEAD.ToString());
				MessageManager.SendToListeners(m);
			}

			if (m.intMessageValue == 1)
			{
				HitParticle();
				m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_LEFTSHOULDER.ToString());
				MessageManager.SendToListeners(m);
			}

			if (m.intMessageValue == 2)
			{
				HitParticle();
				m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_RIGHTSHOULDER.ToString());
				MessageManager.SendToListeners(m);
			}

			if (m.intMessageValue == 3)
			{
				HitParticle();
				m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_TORSO.ToString());
				MessageManager.SendToListeners(m);
			}
			if (m.intMessageValue == 4)
			{
				HitParticle();
				m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_FOOTPOKE.ToString());
				MessageManager.SendToListeners(m);
			}
		}

		// Character : Donkey
		if (currentCharacter.GetCharacterType() == CharacterType.Donkey)
		{
			// For this character type, 3 maps to the torso event, while 0, 1, 2 and 4 all map to
			// the head event.
			int identifier = m.intMessageValue;

			if (identifier == 0)
			{
				HitParticle();

				m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_HEAD.ToString());
				MessageManager.SendToListeners(m);
			}

			if (identifier == 1)
			{
				HitParticle();

				m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_HEAD.ToString());
				MessageManager.SendToListeners(m);
			}

			if (identifier == 2)
			{
				HitParticle();

				m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_HEAD.ToString());
				MessageManager.SendToListeners(m);
			}

			if (identifier == 3)
			{
				HitParticle();

				m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_TORSO.ToString());
				MessageManager.SendToListeners(m);
			}
			if (identifier == 4)
			{
				HitParticle();

				m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_HEAD.ToString());
				MessageManager.SendToListeners(m);
			}
		}

		// Every poke that passes the guard adds rage, whatever the character type or identifier.
		// For example, with rageEachHit 3 and rageNeeded 10 the totals run 3, 6, 9 and then 12,
		// which CheckRage clamps to 10, ending the game on the fourth poke.
		AddRage();
		CheckRage();
	}

	public void CancelPlaying()
	{
		finishingGame = true;
		animUI.OutAll();
		// The 0.4 second delay in InternalCancelPlaying lets the out animation start before the
		// end animation event and the energy message are sent.
		StartCoroutine("InternalCancelPlaying");
	}

	IEnumerator InternalCancelPlaying()
	{
		yield return new WaitForSeconds(0.4f);
		Message m = new Message(gameObject, MessageID.AnimEvent, Character.AnimEvent.ANGRYTRIGGER_POKE_END.ToString());
		MessageManager.SendToListeners(m);
		m = new Message(gameObject, MessageID.ProcessEnergyFromMiniGame);
		MessageManager.SendToListeners(m);
	}

	public void CheckRage()
	{
		if (currentRage >= rageNeeded)
		{
			finishingGame = true;
			// Clamping keeps the meter value at exactly 1, so the fill offset and the danger color
			// never overshoot.
			currentRage = rageNeeded;
			StartCoroutine("ProceedToAngryGame");
		}
	}

	IEnumerator ProceedToAngryGame()
	{
		// Puts the character into its angry state. For the configured tier it then waits 0.5 s,
		// animates the UI out, waits another 0.5 s and opens the mini-game screen with that tier's
		// argument.
		if (currentCharacter.GetCharacterType() == CharacterType.Shrek)
		{
			currentCharacter.GetComponent<Shrek>().ForceAngryGameState();

			if (angryGame_Tier == AngryGame_Tier.AngryGame_Tier1)
			{
				yield return new WaitForSeconds(0.5f);
				animUI.OutAll();
				yield return new WaitForSeconds(0.5f);
				ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, 16);
				yield return null;
			}
			if (angryGame_Tier == AngryGame_Tier.AngryGame_Tier2)
			{
				yield return new WaitForSeconds(0.5f);

				animUI.OutAll();
				yield return new WaitForSeconds(0.5f);
				ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, 17);
				yield return null;
			}
			if (angryGame_Tier == AngryGame_Tier.AngryGame_Tier3)
			{
				yield return new WaitForSeconds(0.5f);
				animUI.OutAll();
				yield return new WaitForSeconds(0.5f);
				ScreenManager.Instance.SetScreen(ScreenType.CharacterMiniGameScreen, 18);
				yield return null;
			}
			yield return null;
		}

		// This character type has no follow-up game, so the round simply ends through
		// CancelPlaying.
		if (currentCharacter.GetCharacterType() == CharacterType.Donkey)
		{
			CancelPlaying();
		}
	}

	void Update()
	{
		// The ratio is 0 at start and 1 when full. The clip offset then eases toward meterSize *
		// (meterValue - 1), moving by a Time.deltaTime * 5 share of the gap each frame. With
		// meterSize 200 and rage 3 of 10, the target is -140. At full rage the target is 0.
		meterValue = (float)currentRage / (float)rageNeeded;

		// Main lerp
		meterSprite.clipOffset = Vector2.Lerp(meterSprite.clipOffset, new Vector2(meterSize * (meterValue - 1f), 0), Time.deltaTime * 5);
		// The color is set directly from the ratio without easing, so it reaches dangerZoneColor
		// exactly when rage is full.
		fillbar.color = Color.Lerp(fillbarOGColor, dangerZoneColor, meterValue);
	}

	private void AddRage()
	{
		currentRage += rageEachHit;
	}

	void OnDisable()
	{
	}

	void OnDestroy()
	{
		// Removes the listener registered in Start, so pokes are no longer routed to this
		// destroyed object.
		MessageManager.UnregisterListener(listener);
	}
}
