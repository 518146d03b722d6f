/*
 * A pooled note for the music box game. Spawn grows and fades the note in and schedules its
 * removal after five seconds. Hit cancels that removal, fades the note out, tells the game to
 * process it and schedules removal half a second later. InternalDie disables the collider,
 * notifies the game through NoteDied and returns the object to the pool.
 */
using UnityEngine;

public class NoteBehaviour : Poolable {

	public CharacterGame_Musicbox game;
	public CharacterGame_Musicbox.NoteType type;
	public Color alphaZero;
	public Color alphaTop;
	
	public float fadeDuration = .3f;
	public Vector3 ogScale;
	
	TweenAlpha alphaTween;
	public GameObject sparkle;
	public GameObject glow;
	
	public void Awake () {
		ogScale = transform.localScale;
		// The tween is added in code and starts disabled, so the prefab needs no TweenAlpha of its
		// own.
		alphaTween = gameObject.AddComponent<TweenAlpha>();
		alphaTween.duration = fadeDuration;
		alphaTween.enabled = false;
		alphaTween.from = 0f;
		alphaTween.to = 1f;
	}
	
	public void Spawn () {
		
		transform.localScale = Vector3.zero;
		alphaTween.ResetToBeginning();
		alphaTween.PlayForward();
		iTween.ScaleTo(gameObject, iTween.Hash("scale", ogScale, "time", 2f));
		collider.enabled = true;
		DelayedDestroy();
	}
	
	public void DelayedDestroy () {
		// Invoked by string name, so the CancelInvoke in Hit must use exactly the same name.
		Invoke("InternalDie",5);
	}
	
	public void InternalDie () {
		collider.enabled = false;
		game.NoteDied(this);
		pooler.PoolMe(this.gameObject);
	}
	
	public void FadeAndDie () {
		Invoke("InternalDie",.5f);

		// These note types swell and stop; any other type stops and then falls under gravity.
		if(type == CharacterGame_Musicbox.NoteType.AddTime || type == CharacterGame_Musicbox.NoteType.JumpNote || type == CharacterGame_Musicbox.NoteType.GoldNote) {
			iTween.ScaleTo(gameObject, iTween.Hash("scale", ogScale * 2, "time", .3f));
			rigidbody.velocity = Vector3.zero;
		}
		else {
			rigidbody.velocity = Vector3.zero;
			rigidbody.useGravity = true;
		}

		alphaTween.PlayReverse();
		alphaTween.ResetToBeginning();
		alphaTween.PlayReverse();
		
	}
	
	public void Hit () {
		collider.enabled = false;
		// Cancels the five-second timer first; otherwise InternalDie could run twice and notify
		// the game twice.
		CancelInvoke("InternalDie");
		FadeAndDie();
		game.ProcessNote(this);
	}
}
