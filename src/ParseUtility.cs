/*
 * Coroutine helpers around the Parse SDK. Each helper starts an asynchronous Parse task, yields
 * once per frame until the task completes, and then logs the outcome. CreateParseObjects fetches
 * the current user while a working icon is shown, then broadcasts ParseObjectsUpdated. The save
 * helpers log any fault and pass its AggregateException to AnalyseException, which logs and
 * collects the Parse error codes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Parse; 
using System;

public class ParseUtility : Singleton< ParseUtility > 
{
	public static ParseUtility Instance
	{
		// Reads and replaces the mInstance field of the Singleton base, cast to this type.
		get{ return (ParseUtility)mInstance; }
		set{ mInstance = value; }
	}
	
	public IEnumerator CreateParseObjects()
	{
		Debug.Log("SaveGameUtility, checking for cloud save data");
		
		ScreenManager.Instance.SetWorkingIcon(true, "Checking for save");
		
		ParseUser user = ParseUser.CurrentUser;
		
		if( user.IsDataAvailable )
		{
			Debug.Log("Parse data available");
		}
		else
		{
			Debug.Log("Parse data not available");
		}
		
		Task<ParseUser> fetchTask = user.FetchAsync();
		
		// Polling IsCompleted each frame keeps the wait inside a Unity coroutine instead of
		// blocking the main thread.
		while( !fetchTask.IsCompleted )
		{
			yield return null;
		}
		
		ScreenManager.Instance.SetWorkingIcon(false, string.Empty );
		
		Debug.Log("SaveGameUtility.CreateParseObjects: ... Done");
		
		// Sent once the fetch completes, whether it faulted or not.
		MessageManager.SendToListeners( new Message(gameObject, MessageID.ParseObjectsUpdated ) );
	}
	
	public IEnumerator SaveParseUser(ParseUser user)
	{		
		// A user who is not authenticated only gets an error logged; the save is still attempted.
		if( user != null && user.IsAuthenticated == false )
		{
			Debug.LogError("User is not authenticated on this device, saving is unavailable");
		}
		
		
		if( user != null )
		{
			Task task = user.SaveAsync();
			
			while( !task.IsCompleted ) 
			{
				yield return null;
			}
			
			if( task.IsFaulted )
			{
				Debug.LogError("Saving parse user, FAULT OCCURED");
				if( task.Exception != null )
				{
					Debug.LogError("Parse exception:\n " +  task.Exception.ToString() );
					AnalyseException( task.Exception );
				}
			}
			else
			{
				Debug.Log("Save parse user OK");
			}

		}
		else
		{
			Debug.LogWarning("Null object");
		}
	}
	
	
	/// <summary>
	/// Inner exceptions that are not ParseException are skipped, so the list is empty when none of
	/// them match.
	/// </summary>
	public static List<ParseException.ErrorCode> AnalyseException( AggregateException aggregateException )
	{
		List<ParseException.ErrorCode> codes = new List<ParseException.ErrorCode>();
		foreach (var e in aggregateException.InnerExceptions)
		{
			ParseException parseException = e as ParseException;
			if( parseException != null )
			{
				Debug.LogError("Parse Exception: [code "+(int)parseException.Code + "] "+ parseException.Code.ToString() );
				codes.Add( parseException.Code );
			}
		}
		return codes;
	}
	
	private IEnumerator SaveParseFile(ParseFile file)
	{		
		if( file != null )
		{
			Task task = file.SaveAsync();
			
			while( !task.IsCompleted ) 
			{
				yield return null;
			}
			
			if( task.IsFaulted )
			{
				Debug.LogError("Saving parse file, FAULT OCCURED");
				if( task.Exception != null )
				{
					Debug.LogError("Parse exception:\n " +  task.Exception.ToString() );
					AnalyseException( task.Exception );
				}
			}
			else
			{
				Debug.Log("Save parse file OK");
			}

		}
		else
		{
			// Unlike the user and object helpers, a null file is logged as an error rather than a
			// warning.
			Debug.LogError("Null object");
		}
	}
	
	
	private IEnumerator SaveParseObject(ParseObject parseObject)
	{
		if( parseObject != null )
		{
			Task task = parseObject.SaveAsync();
			while( !task.IsCompleted )
			{
				yield return null;
			}
			
			if( task.IsFaulted )
			{
				Debug.LogError("Saving parse object, FAULT OCCURED");
				if( task.Exception != null )
				{
					Debug.LogError("Parse exception:\n " +  task.Exception.ToString() );
					AnalyseException( task.Exception );
				}
			}
			else
			{
				Debug.Log("Save parse object OK");
			}
		}
		else
		{
			Debug.LogWarning("Null object");
		}
	}
	
	
	public void LogOutParse()
	{
		// Signs the current user out of Parse.
		ParseUser.LogOut();
	}
}
