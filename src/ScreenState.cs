using UnityEngine;
using System;

// std for all screens that want to have a state that they cache and the screen can be reloaded to.
// so far this uses an "Id" to identify a seperate state. E.g if you are on the shop screen, what is the tab
// that you are currently accessed on. Or for battles if its a glowworm. For challenge if its specific to the quest
// or daily scratch card.
// Use this for screens that can be loaded in can be loaded into different states

public class ScreenState : IEquatable<ScreenState>
{
    public ScreenState ( int data )
	{
        this.data = data;
    }


    public virtual bool Equals(ScreenState other)
    {
        // A null other is never equal.
        if (other == null) return false;

        return (other.data == this.data);
    }

    public int data;
}
