/*
 * Runs the music box mini-game. StartGame sends the start animation event, choosing it by
 * character.IsPlayingMusicbox, and starts SpawnRoutine, which spawns rising notes faster over time
 * and records each one in liveNotes. A note reports back through ProcessNote when it is hit or
 * NoteDied when it dies, and the list decides which of the two counts. Finishgame and
 * CancellPlaying both end in EndGame, which stops spawning, fades the remaining notes, stores the
 * results and destroys the game object 3.5 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Music box game: notes float up from the box and the player taps them. A tapped note scores by
/// its type; a plain note that expires unhit costs XP.
/// </summary>
public class CharacterGame_Musicbox : BaseCharacterGame
{
	public enum NoteType
	{
		Normal,
		AddTime,
		JumpNote,
		GoldNote
	}

	[HideInInspector]
	public CharacterGameUI_MusicBox UIControl;

	[Header("Note Pools")]
	public SimplePool notePool;
	public SimplePool addTimePool;
	public SimplePool jumpNotePool;
	public SimplePool goldNotePool;

	[Header("Spawning")]
	public float spawnDelay = 1f;
	public float minSpawnDelay = .4f;
	public float spawnDelayStep = .05f;
	[Range(0, 100)]
	public int bonusNoteChance = 15;
	public float spawnWidth = 1f;
	public Vector2 riseSpeed = new Vector2(.2f, .4f);
	public float drift = .1f;

	[Header("Bonus Notes")]
	public int goldEachNote = 1;
	public int jumpNoteXPMultiplier = 2;

	// Notes on screen that have not been hit; a note still listed when it dies was missed.
	private List<NoteBehaviour> liveNotes = new List<NoteBehaviour>();

	public void StartGame()
	{
		SendAnimEvent(character.IsPlayingMusicbox ? Character.AnimEvent.MUSICBOX_START_DULOC : Character.AnimEvent.MUSICBOX_START_DW);
		StartCoroutine("SpawnRoutine");
	}

	IEnumerator SpawnRoutine()
	{
		// With the defaults (1, step .05, min .4) the waits are 1, .95, .9 and so on, and they
		// reach .4 after 12 spawns, then stay there.
		float delay = spawnDelay;
		while (true)
		{
			yield return new WaitForSeconds(delay);
			// While not running the loop keeps waiting at the same delay, without spawning or
			// speeding up.
			if (IsRunning)
			{
				SpawnNote();
				delay = Mathf.Max(minSpawnDelay, delay - spawnDelayStep);
			}
		}
	}

	void SpawnNote()
	{
		SimplePool pool = notePool;
		// Random.Range on ints gives 0 to 99, so a chance of 15 means 15 out of 100 notes. Each
		// bonus kind is equally likely, and an unassigned bonus pool falls back to a plain note.
		if (Random.Range(0, 100) < bonusNoteChance)
		{
			SimplePool[] bonusPools = { addTimePool, jumpNotePool, goldNotePool };
			SimplePool bonus = bonusPools[Random.Range(0, bonusPools.Length)];
			if (bonus != null)
				pool = bonus;
		}

		Vector3 position = transform.position + UIControl.prefabOffset + new Vector3(Random.Range(-spawnWidth, spawnWidth), 0, 0);
		NoteBehaviour note = pool.CreateObject(position, pool.original.transform.rotation, false).GetComponent<NoteBehaviour>();
		// Set before Spawn so that the note can report back to this game.
		note.game = this;
		note.Spawn();
		note.rigidbody.useGravity = false;
		// With gravity off the note rises at a random speed between riseSpeed.x and riseSpeed.y
		// and drifts sideways by up to drift.
		note.rigidbody.velocity = new Vector3(Random.Range(-drift, drift), Random.Range(riseSpeed.x, riseSpeed.y), 0);
		liveNotes.Add(note);
	}

	public void ProcessNote(NoteBehaviour note)
	{
		// The note is removed even when the game has stopped, so a later NoteDied for it is
		// ignored.
		liveNotes.Remove(note);
		if (!IsRunning)
			return;

		switch (note.type)
		{
			case NoteType.AddTime:
				AddTime();
				break;
			case NoteType.GoldNote:
				AddGold(goldEachNote);
				AddScoreGoldMultiplier(goldEachNote);
				break;
			case NoteType.JumpNote:
				// A jump note gives XP_Success times jumpNoteXPMultiplier; with the default of 2
				// that is double a plain note.
				AddCustomXp(XP_Success * jumpNoteXPMultiplier);
				AddScoreXPMultiplier(XP_Success * jumpNoteXPMultiplier);
				break;
			default:
				AddXP();
				AddScoreXPMultiplier(XP_Success);
				break;
		}

		if (note.sparkle != null)
			Destroy(Instantiate(note.sparkle, note.transform.position, Quaternion.identity), 2f);

		SendAnimEvent(Character.AnimEvent.MUSICBOX_GOOD_REACT);
	}

	public void NoteDied(NoteBehaviour note)
	{
		// Hit notes were already taken off the list by ProcessNote.
		if (!liveNotes.Remove(note) || !IsRunning)
			return;

		// Only plain notes cost XP when missed; bonus notes that expire have no penalty.
		if (note.type == NoteType.Normal)
		{
			LoseXP();
			SendAnimEvent(Character.AnimEvent.MUSICBOX_BAD_REACT);
		}
	}

	public override void CancellPlaying()
	{
		base.CancellPlaying();
		EndGame();
	}

	public override void Finishgame()
	{
		// Clearing IsRunning first makes ProcessNote and NoteDied stop scoring during the
		// fade-out.
		IsRunning = false;
		UIControl.FinishUI();
		EndGame();
	}

	void EndGame()
	{
		StopCoroutine("SpawnRoutine");
		foreach (NoteBehaviour note in liveNotes.ToArray())
		{
			// CancelInvoke drops the note's pending timed InternalDie, so the note leaves through
			// FadeAndDie instead.
			note.CancelInvoke("InternalDie");
			note.FadeAndDie();
		}
		// With the list empty, any later NoteDied finds nothing to remove and counts no miss.
		liveNotes.Clear();

		SetResults();
		// Ending the music box animation leads the character to the result screen.
		SendAnimEvent(Character.AnimEvent.MUSICBOX_END);
		Destroy(gameObject, 3.5f);
	}

	void SendAnimEvent(Character.AnimEvent animEvent)
	{
		MessageManager.SendToListeners(new Message(gameObject, MessageID.AnimEvent, animEvent.ToString()));
	}
}
