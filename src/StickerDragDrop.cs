/*
 * Drags the current sticker: starting a drag tells BookScreen and stops the NextStickerButton
 * pulse, and releasing restores both. A drop on the StickerDropTarget whose stickerIndex matches
 * the current sticker snaps the sticker onto it and sends PlayStickerPlacedAnimation 0.1 seconds
 * later; any other drop tweens it back to the zero position.
 */
using UnityEngine;
using System.Collections;

public class StickerDragDrop : UIDragDropItem 
{
    protected override void Start()
	{
        bookScreen = NGUITools.FindInParents<BookScreen>(gameObject);
        nextStickerButton = NGUITools.FindInParents<NextStickerButton>(gameObject);
		base.Start();
	}
	
	protected override void OnDragDropStart()
	{
        bookScreen.OnStartDragSticker(nextStickerButton.CurrentSticker.Index);
        nextStickerButton.EnablePulseEffect(false);
		base.OnDragDropStart();
	}
	
	protected override void OnDragDropRelease(GameObject target)
	{
        bookScreen.OnStopDragSticker(nextStickerButton.CurrentSticker.Index);
        nextStickerButton.EnablePulseEffect(true);

        if (target != null)
		{
			var page = target.GetComponent<StickerDropTarget>();
            if (page != null && page.stickerIndex == nextStickerButton.CurrentSticker.Index)
			{
				TweenPosition.Begin(gameObject, 0.1f, target.transform.position, true);
                StartCoroutine(TriggerStickerUnlockAnim(page.stickerIndex));
				// Returning here skips base.OnDragDropRelease, so the base release handling runs
				// only for a missed drop.
				return;
			}
		}

		TweenPosition.Begin(gameObject, 0.25f, Vector3.zero, false);
		base.OnDragDropRelease(target);
	}

	IEnumerator TriggerStickerUnlockAnim(int stickerIndex)
	{
		// Waits out the 0.1 second snap tween before the placed animation is requested.
		yield return new WaitForSeconds(0.1f);
		MessageManager.SendToListeners(new Message(gameObject, MessageID.PlayStickerPlacedAnimation, stickerIndex));
	}

    private NextStickerButton nextStickerButton;
    private BookScreen bookScreen;
}
