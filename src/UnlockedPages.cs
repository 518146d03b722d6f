/*
 * Tracks the smallest and largest level added and treats every level between them as contained.
 * Two instances are equal when both bounds match.
 */
using UnityEngine;

public class UnlockedPages : System.IEquatable<UnlockedPages> {

    public UnlockedPages()
    {

    }

    /// <summary>
    /// The bounds start inverted, so Contains is false until the first AddLevel. For example, after
    /// AddLevel(5) and AddLevel(2), the range is 2–5 and Contains(3) is true.
    /// </summary>
    int pageMin = 999999;
    int pageMax = -1;

    public int PageMin {
        get{ 
            return pageMin;
        }
    }

    public int PageMax {
        get
        { 
            return pageMax;
        }
    }

    public void AddLevel(int level)
    {
        pageMin = Mathf.Min(pageMin, level);
        pageMax = Mathf.Max(pageMax, level);
    }

    public bool Equals(UnlockedPages cf) 
    {
        if (cf == null)
        {
            return false;
        }
        return ((this.pageMin == cf.pageMin) &&
          (this.pageMax == cf.pageMax));
    }

    public bool Contains(int level)
    {
        return (level >= pageMin) && (level <= pageMax);
    }
}//end class - UnlockedPages
