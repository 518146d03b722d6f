using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class CharacterTests : GameTest
{
	/// Notes each message with its value, and whether the character was being heavy-tickled at that moment.
	class Heard : MonoBehaviour
	{
		public List<string> got = new List<string>();
		/// <summary>
		/// The ?? binds looser than +, so only int-valued messages get the " heavy" mark; a string
		/// value is recorded bare.
		/// </summary>
		void Got(Message m) { got.Add(m.ID + ":" + (m.MessageValue ?? m.intMessageValue + (GameModule.Instance.CurrentCharacter.IsBeingHeavyTickled ? " heavy" : ""))); }
		/// <summary>
		/// A null value leaves the prefix "id:", which matches any value; a given value matches as
		/// a prefix, so "1" would also match "10".
		/// </summary>
		public bool Has(MessageID id, string value = null) { return got.Any(g => g.StartsWith(id + ":" + value)); }
	}

	static Heard Listen(params MessageID[] ids)
	{
		var heard = new GameObject("heard").AddComponent<Heard>();
		// Kept across scene loads so messages heard before and after a character switch land in
		// one list.
		Object.DontDestroyOnLoad(heard.gameObject);
		// The listener calls Got by name; renaming the method stops the recording without an error
		// here.
		foreach (var id in ids) MessageManager.RegisterListener(new Listener(id, heard.gameObject, "Got"));
		return heard;
	}

	static ModelEventHandler Mood { get { return Pet.GetComponent<ModelEventHandler>(); } }
	static bool Playing(string state) { return Mood.animator.GetCurrentAnimatorStateInfo(0).IsName(state); }
	static bool Param(string name) { return Pet.GetComponent<Animator>().GetBool(name); }

	/// Buys the item and uses it on the character, as a gauge's potion button does.
	static void Give(int id16)
	{
		GameItem bought;
		// The purchase must succeed, so the player needs the item's price in hand.
		Assert.Equal(Player.PurchaseResult.Success, P.PurchaseItem(GameModule.Instance.GameItemDatabase.GetItem(id16), out bought));
		Assert.True(bought.UseItem());
		Run("wait 0.5");
	}

	[Fact]
	public void MoodsFollowTheGaugesAndEachAnnouncesItself()
	{
		BootPastTutorial();
		var heard = Listen(MessageID.OnEnterIdleState, MessageID.OnEnterHungryState, MessageID.OnEnterTiredState);
		Give(11);                                            // empty food: starving
		Assert.True(Mood.IsInHungryState() && heard.Has(MessageID.OnEnterHungryState));
		Give(2);
		Assert.True(Mood.IsInTheIdleState() && heard.Has(MessageID.OnEnterIdleState));

		SwitchToDonkey();                                    // coming in from the loading screen each greets the player
		Assert.Equal(1, PlayerPrefs.GetInt("HasAlreadySeemDonkey"));  // Donkey's first greeting is his unlock greeting
		Run("tap SelectCharacterButton");
		bool greeted = false;
		// Polls for up to 15 s (150 x 0.1 s) until Shrek is back and playing Greeting.
		for (int i = 0; i < 150 && !greeted; i++) { Run("wait 0.1"); greeted = Pet is Shrek && Playing("Greeting"); }
		Assert.True(greeted);

		Pet.TutorialSetState(TutorialCharacterState.Grumpy); // the tutorial's grumpy steps: grumpy until something else happens
		Run("wait 0.5");
		Assert.True(Param("GrumpyBool"));
		Pet.TutorialSetState(TutorialCharacterState.Idle);
		Run("rub Collision_upperTorso_Shrek 45");           // tickled until he has no energy left
		Run("wait 0.5");
		Assert.True(Pet.IsTired && Mood.IsInTiredState() && Param("TiredBool") && !Param("GrumpyBool") && heard.Has(MessageID.OnEnterTiredState));
	}

	[Fact]
	public void PokingABodyPartPaysItsRewardUnlessHungryTiredOrAsleep()
	{
		BootPastTutorial();
		var heard = Listen(MessageID.OnCharacterPoke, MessageID.OncharacterTapHungry, MessageID.OnCharacterTapTired, MessageID.TiredCharacterPoke,
			MessageID.OnCharacterTapSleeping, MessageID.SleepingCharacterPoke);
		float xp = Xp, energy = Pet.Energy;
		Run("tap Collision_leftKnee_Shrek");
		Run("wait 1.5");
		Assert.Equal(1f, Xp - xp, 3);                        // CharacterDataConfig: knee 1 XP, 3 energy
		// Gauges run from 0 to 1, so 3 energy is 0.03.
		Assert.Equal(energy - 0.03f, Pet.Energy, 2);
		Assert.Equal(new[] { "OnCharacterPoke:LeftKnee" }, heard.got);

		Give(11);
		xp = Xp;
		Run("tap Collision_head_Shrek");
		Run("wait 1.5");
		Assert.True(heard.Has(MessageID.OncharacterTapHungry));
		Assert.Equal(xp, Xp);
		Give(2);
		Run("rub Collision_upperTorso_Shrek 45");
		Run("tap Collision_head_Shrek");
		Run("wait 1.5");
		Assert.True(heard.Has(MessageID.OnCharacterTapTired) && heard.Has(MessageID.TiredCharacterPoke));
		Run("tap EnergyGauge");
		Run("tap SleepButton");
		Run("wait 1");
		Run("tap Collision_head_Shrek");
		Run("wait 1.5");
		Assert.True(heard.Has(MessageID.OnCharacterTapSleeping) && heard.Has(MessageID.SleepingCharacterPoke));
		// Only the first knee poke counts; the hungry, tired and sleeping taps are heard under
		// their own messages, not OnCharacterPoke.
		Assert.Single(heard.got, g => g.StartsWith("OnCharacterPoke"));
	}

	[Fact]
	public void TicklePaysEveryTwoSecondsAndTurnsHeavyAfterFive()
	{
		BootPastTutorial();
		var heard = Listen(MessageID.OnCharacterTickle, MessageID.OnCharacterChangedAnimationState);
		float xp = Xp, energy = Pet.Energy;
		Run("rub Collision_upperTorso_Shrek 7");
		Run("wait 0.5");
		Assert.Equal(6f, Xp - xp, 3);                        // 3 rewards of 2 XP and 5 energy
		// 3 rewards x 5 energy = 15, or 0.15 of the gauge.
		Assert.Equal(energy - 0.15f, Pet.Energy, 2);
		// The ticks after 5 s of rubbing carry the heavy mark.
		Assert.Equal(new[] { "OnCharacterTickle:0", "OnCharacterTickle:2", "OnCharacterTickle:4", "OnCharacterTickle:6 heavy", "OnCharacterTickle:7 heavy" },
			heard.got.Where(g => g.StartsWith("OnCharacterTickle")));
		Assert.True(Mood.IsInTheIdleState());
		Assert.DoesNotContain("OnCharacterChangedAnimationState:0 heavy", heard.got); // Shrek keeps his one tickle

		SwitchToDonkey();
		Run("rub Collision_upperTorso_Donkey 6");
		Run("wait 0.5");
		Assert.Contains("OnCharacterChangedAnimationState:0 heavy", heard.got);       // Donkey turns to his heavy tickle
		Assert.True(Mood.IsInTheIdleState());
	}

	[Fact]
	public void EnergyButtonPutsShrekToSleepInTheDarkAndTheWakeUpPotionWakesHim()
	{
		BootPastTutorial();
		var heard = Listen(MessageID.CharacterFallAsleep);
		var light = Object.FindObjectOfType<LightController>().GetComponent<Light>();
		Run("rub Collision_upperTorso_Shrek 21");            // 10 tickle rewards: half the energy left
		// 10 rewards x 5 energy = 50 off a full gauge, leaving 0.5.
		Assert.Equal(0.5f, Pet.Energy, 2);
		Run("tap EnergyGauge");
		Run("tap SleepButton");
		Run("wait 6");
		Assert.True(Pet.IsSleeping && Param("SleepingBool") && heard.Has(MessageID.CharacterFallAsleep));
		Assert.Equal(0.2f, light.intensity, 2);             // the night light
		Assert.InRange(Pet.GetSecondsTillEnergFull(), 898, 902); // the other half refills in 1800 s x 0.5

		Run("tap EnergyGauge");
		Assert.Equal("", Run("tap EnergyGauge/PotionButton")); // the wake-up potion, for 2 gems
		Run("wait 3");
		Assert.False(Pet.IsSleeping);
		Assert.True(Mood.IsInTheIdleState());
		Assert.Equal(1f, Pet.Energy, 2);
		Assert.Equal(1f, light.intensity, 2);

		Run("rub Collision_upperTorso_Shrek 21");
		Run("tap EnergyGauge");
		Run("tap SleepButton");
		Run("wait 1");                                       // woken while the night still falls
		Run("tap EnergyGauge");
		Run("tap EnergyGauge/PotionButton");
		Run("wait 6");
		Assert.False(Pet.IsSleeping);
		// The light must be back at full even though the dimming had already begun.
		Assert.Equal(1f, light.intensity, 2);
	}

	[Fact]
	public void CustomButtonMakesShrekFartTheMouthBelchAndDonkeyReleaseBoredom()
	{
		BootPastTutorial();
		var heard = Listen(MessageID.OnCharacterFart, MessageID.OnCharacterBelch, MessageID.OnCharacterReleaseBoredom);
		float xp = Xp;
		Assert.Equal(0.7f, Pet.Custom, 2);                   // 70 gas: a large fart takes 30, then a small belch 10
		Run("tap CustomGauge");
		Run("wait 1.5");
		Run("tap Collision_mouth_Shrek");
		Run("wait 1.5");
		// 0.7 - 0.3 - 0.1 = 0.3; the XP is 4 for the fart plus 2 for the belch.
		Assert.Equal(0.3f, Pet.Custom, 2);
		Assert.Equal(4f + 2f, Xp - xp, 3);
		Assert.Equal(new[] { "OnCharacterFart:FartLarge", "OnCharacterBelch:BelchSmall" }, heard.got);

		SwitchToDonkey();
		float custom = Pet.Custom;
		xp = Xp;
		Run("tap CustomGauge");
		Run("wait 1.5");
		Assert.Equal(custom - 0.05f, Pet.Custom, 2);         // boredom level 0: 2 XP, 5 custom
		Assert.Equal(2f, Xp - xp, 3);
		Assert.Equal("OnCharacterReleaseBoredom:1", heard.got.Last());
	}

	[Fact]
	public void BelchesStopWhenTheGasRunsOut()
	{
		BootPastTutorial();
		var heard = Listen(MessageID.OnCharacterBelch);
		for (int i = 0; i < 4; i++) { Run("tap Collision_mouth_Shrek"); Run("wait 1.5"); }
		Assert.Equal(new[] { "OnCharacterBelch:BelchLarge", "OnCharacterBelch:BelchSmall", "OnCharacterBelch:BelchSmall" }, heard.got); // 70, 40, 30, then 20 is no gas
		Assert.Equal(0.2f, Pet.Custom, 2);
	}

	[Fact]
	public void PotionsSetTheGaugesAndTheWeatherUntilItClears()
	{
		BootPastTutorial();
		var weather = Object.FindObjectOfType<WeatherController>();
		foreach (var potion in new[] { new { id = 14, effect = weather.RainEffect }, new { id = 13, effect = weather.FrostEffect }, new { id = 15, effect = weather.WindEffect } })
		{
			Give(potion.id);
			// Each potion turns its weather on at once, and the weather is gone within 2 s.
			Assert.True(potion.effect.GetComponentInChildren<ParticleSystem>().enableEmission);
			float xp = Xp;
			Run("tap Collision_head_Shrek");                 // no poking in the weather
			Assert.Equal(xp, Xp);
			Run("wait 2");
			Assert.False(potion.effect.GetComponentInChildren<ParticleSystem>().enableEmission);
			Assert.True(Mood.IsInTheIdleState());
		}
		// Item 12 fills the custom gauge.
		Give(12);
		Assert.Equal(1f, Pet.Custom, 2);
	}

	[Fact]
	public void ShrekReadsTheSignAndDonkeyLooksAtTheRocks()
	{
		BootPastTutorial();
		var heard = Listen(MessageID.OnCharacterTap);
		Run("tap ForegroundRock");
		// Tapping the foreground rock sends nothing while Shrek is out.
		Assert.Empty(heard.got);
		Run("tap Sign");
		Assert.True(Playing("TapSwampSign") && heard.got.Count == 1);

		SwitchToDonkey();
		Run("tap Sign");
		Run("tap BackgroundRock");
		// The list still holds Shrek's sign tap, so only one of Donkey's two taps adds an
		// OnCharacterTap.
		Assert.True(Playing("TapRock") && heard.got.Count == 2);
	}

	[Fact]
	public void ShreksPokeItemAndAngryPotionLeadThroughTheAngryGameAndDonkeyFeelsTheStick()
	{
		BootPastTutorial();
		var shrek = (Shrek)Pet;
		Give(35);                                            // 6 uses: one to pick it up, 5 pokes of 20 anger
		Assert.True(shrek.IsBeingPoked && Param("PokingBool"));
		// Each poke adds 20 of 100 anger: 0.2, 0.4, 0.6, 0.8; the fifth reaches 1 and opens the
		// game.
		for (int i = 1; i <= 4; i++) { Run("tap Collision_head_Shrek"); Run("wait 1"); Assert.Equal(0.2f * i, GameHost.FindActive("AngerSlider").GetComponent<UISlider>().value, 3); }
		Run("tap Collision_head_Shrek");
		Run("wait 1");
		Assert.True(shrek.isPlayingAngryGame && Param("AngryGameBool"));
		Assert.Equal(0, shrek.PokesLeft);
		Assert.Equal(16, ScreenManager.Instance.ActiveScreen.setupData);  // the angry game opens
		Run("tap TutorialNext");
		// Waits up to 90 s for the game to end on its own.
		for (int i = 0; i < 90 && Screen != ScreenType.ResultScreen; i++) Run("wait 1");
		Run("wait 25");
		Run("tap ResultScreen(Clone)");
		Run("wait 4");
		Assert.Equal(ScreenType.CharacterScreen, Screen);
		Assert.False(shrek.isPlayingAngryGame || Param("AngryGameBool"));

		SwitchToDonkey();
		// Bought without a check; the point is that Donkey's item list leaves them out.
		foreach (int angry in new[] { 16, 19 }) P.PurchaseItem(GameModule.Instance.GameItemDatabase.GetItem(angry), out _);
		Run("tap ItemsGauge");                               // the angry game and its potion are Shrek's alone
		Assert.DoesNotContain(Object.FindObjectsOfType<GameItemButton>(), b => b.gameItem.baseItem.id16 == 16 || b.gameItem.baseItem.id16 == 19);
		// The second tap closes the items list again.
		Run("tap ItemsGauge");
		var heard = Listen(MessageID.OnCharacterPoke);
		Give(35);
		Assert.True(Pet.IsPokingStickDonkey);
		float xp = Xp;
		for (int i = 0; i < 3; i++) { Run("tap Collision_head_Donkey"); Run("wait 1"); }
		Assert.Equal(3f, Xp - xp, 3);                        // each stick poke: the lower torso reward
		Assert.Equal(3, heard.got.Count(g => g == "OnCharacterPoke:LowerTorso"));
		Assert.Equal(2, Pet.GetComponent<Animator>().GetInteger("StickPokeReaction"));

		Run("tap SelectCharacterButton");
		// Gives the switch back to Shrek's scene time to finish.
		Run("wait 12");
		Give(19);                                            // back with Shrek, the angry potion opens the angry game too
		Run("wait 1");
		Assert.Equal(ScreenType.CharacterMiniGameScreen, Screen);
		Assert.Equal(16, ScreenManager.Instance.ActiveScreen.setupData);
	}
}
