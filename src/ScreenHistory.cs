using UnityEngine;
using System.Collections.Generic;

#if DEBUG
using UnityDebug = UnityEngine.Debug;
#else
using System.Diagnostics;
using Debug = WelteTix.DummyDebug;
#endif

// Keeps track of screen history
public class ScreenHistory 
{
	private List<ScreenManager.ChangeScreenData> screenHistory = new List<ScreenManager.ChangeScreenData>();
	private int maxHistory = 10;
	
	public void Push(ScreenManager.ChangeScreenData changeScreenData)
	{
		if (screenHistory.Count > maxHistory)
		{
			screenHistory.RemoveAt(0);
		}
		
		screenHistory.Add(changeScreenData);
	}
	
	public ScreenManager.ChangeScreenData Pop()
	{
		if (screenHistory.Count > 0)
		{
			ScreenManager.ChangeScreenData changeScreenData = screenHistory[screenHistory.Count-1];
			screenHistory.RemoveAt(screenHistory.Count - 1);
			return changeScreenData;
		}
		
		// don't return anything if we have no history
		return null;
	}
	
	public ScreenManager.ChangeScreenData Peek()
	{
		if(screenHistory.Count > 0)
		{
			ScreenManager.ChangeScreenData changeScreenData = screenHistory[screenHistory.Count - 1];
			return changeScreenData;
		}
		
		// don't return anything if we have no history
		return null;
	}
	
	public bool HasData()
	{
		if(screenHistory.Count > 0)
		{
			return true;
		}
				
		return false;
	}
}
