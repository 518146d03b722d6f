/*
 * Plays three guitar particle systems in response to messages, and stops them the same way. Start
 * registers for the start, emission-rate and stop messages. Playback is staggered: gold, then
 * single green, then double green, 0.4 seconds apart. All three emission rates follow the sender's
 * note spawn period.
 */
using UnityEngine;
using System.Collections;

public class GuitarParticleController : MonoBehaviour
{
	public ParticleSystem particleSingleGreen;
	public ParticleSystem particleDoubleGreen;
	public ParticleSystem particleGold;

	// Use this for initialization
	void Start ()
	{
		MessageManager.RegisterListener(MessageID.OnPlayPussGuitarParitcles, this.gameObject, "StartParticles");
		MessageManager.RegisterListener(MessageID.OnSetNoteEmmisionRate, this.gameObject, "UpdateEmmision");
		MessageManager.RegisterListener(MessageID.OnStopPussGuitarParitcles, this.gameObject, "Stop");
	}
	
	void OnDestroy()
	{
		// Removes every listener registered for this object, so later messages are not routed to a
		// destroyed component.
		MessageManager.UnregisterListeners(this.gameObject);
	}

	void UpdateEmmision(Message message)
	{
		var ui = message.Source.GetComponent<CharacterGameUI_PussGuitar>();
		
		// The rate is inversely proportional to the spawn period: a period of 0.3 s gives 0.6 /
		// 0.3 = 2 particles per second.
		this.particleGold.emissionRate = 0.6f / ui.NoteSpawnPeriod;
		this.particleSingleGreen.emissionRate = 0.6f / ui.NoteSpawnPeriod;
		this.particleDoubleGreen.emissionRate = 0.6f / ui.NoteSpawnPeriod;
	}

	void StartParticles()
	{
		StartCoroutine (StartParticleSequence ());
	}

	IEnumerator StartParticleSequence()
	{
		particleGold.Play ();
		// The coroutine staggers the three systems 0.4 s apart.
		yield return new WaitForSeconds (0.4f);
		particleSingleGreen.Play ();
		yield return new WaitForSeconds (0.4f);
		particleDoubleGreen.Play ();
	}

	void Stop()
	{
		this.particleGold.Stop();
		this.particleSingleGreen.Stop();
		this.particleDoubleGreen.Stop();
	}
}
