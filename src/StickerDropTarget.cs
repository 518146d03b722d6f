/*
 * Marks a drop spot with the index of the sticker it accepts.
 */
using UnityEngine;

public class StickerDropTarget : MonoBehaviour
{
	public int stickerIndex;
}
