/*
 * Keeps a serializable copy of an atlas's sprite list, premultiplied-alpha flag, name and pixel
 * size, plus the moment that copy was taken. The timestamp's 64-bit tick count is stored as two
 * int fields, which the CreateTimeStamp property joins on get and splits on set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DynamicAtlas : MonoBehaviour {
	public List<UISpriteData>	spriteList;
    public bool premultipliedAlpha;	
	public string	atlasName;
	public float	pixelSize;
	
	public int creationTimeStampLow;
	public int creationTimeStampHigh;
	public System.DateTime CreateTimeStamp {
		get {
			return new System.DateTime( ToInt64( creationTimeStampLow, creationTimeStampHigh ) );
		}
		set {
			ToInt32(value.Ticks, out creationTimeStampLow, out creationTimeStampHigh);
		}
	}
	
	public void SetAtlasData(UIAtlas setAtlas) {
		if( setAtlas != null ) {
			spriteList = setAtlas.spriteList;
        	premultipliedAlpha = setAtlas.premultipliedAlpha;			
			atlasName = setAtlas.name;
			pixelSize = setAtlas.pixelSize;
			setAtlas = null;
			CreateTimeStamp = System.DateTime.Now;
		}
	}
	
	
    /// <summary>
    /// Casting both halves through uint stops a negative low half from sign-extending into the high
    /// 32 bits when they are joined.
    /// </summary>
    private long ToInt64(int low, int high) {
        uint ulHigh = (uint)high;
        uint ulLow = (uint)low;
        ulong longValue = (ulong)ulHigh << 32;
        longValue |= ulLow;
        return (long)longValue;
    }
    
	
    private void ToInt32(long key, out int low, out int high) {
        ulong longValue = (ulong)key;
        uint uiLow = (uint)(longValue & 0x00000000FFFFFFFFL);
        uint uiHigh = (uint)(longValue >> 32);
        
        high = (int)uiHigh;
        low = (int)uiLow;
    }		
}
