using System.Collections;
using System.Collections.Generic;
using Parse;
using UnityEngine;

/// <summary>
/// Loads the save game once the config files are in, and saves every SaveGameEntity in the scene:
/// to PlayerPrefs, and on a hard save also to the signed-in Parse user.
/// </summary>
public class SaveGameUtility : Singleton<SaveGameUtility>
{
	private const string SaveExistsKey = "SaveGameExists";

	public bool disableSaving;
	private bool loaded;

	public static SaveGameUtility Instance
	{
		get { return mInstance as SaveGameUtility; }
	}

	IEnumerator Start()
	{
		MessageManager.RegisterListener(new Listener(MessageID.LoadGameFromParse, gameObject, "OnLoadGameFromParse"));
		MessageManager.RegisterListener(new Listener(MessageID.ParseObjectsUpdated, gameObject, "OnParseObjectsUpdated"));

		// One frame lets every Start of the scene run, so the config readers have registered.
		yield return null;
		while (ConfigFileManager.Instance != null && !ConfigFileManager.Instance.AllFilesLoaded)
			yield return null;

		Load();
	}

	void OnDestroy()
	{
		MessageManager.UnregisterListeners(gameObject);
	}

	private List<SaveGameEntity> FindEntities()
	{
		List<SaveGameEntity> entities = new List<SaveGameEntity>();
		foreach (Object found in FindObjectsOfType(typeof(MonoBehaviour)))
		{
			SaveGameEntity entity = found as SaveGameEntity;
			if (entity != null)
				entities.Add(entity);
		}
		return entities;
	}

	public void Load()
	{
		List<SaveGameEntity> entities = FindEntities();
		if (!PlayerPrefs.HasKey(SaveExistsKey))
		{
			Debug.Log("SaveGameUtility: no save game, starting a new game");
			foreach (SaveGameEntity entity in entities)
				entity.InitDefault();
		}
		else
		{
			Load(entities, new Serialiser(null));
		}
		loaded = true;
		MessageManager.SendToListeners(new Message(gameObject, MessageID.OnFinishLoadSaveGame));
	}

	private void Load(List<SaveGameEntity> entities, Serialiser serialiser)
	{
		Debug.Log("SaveGameUtility: loading from " + serialiser.Mode);
		foreach (SaveGameEntity entity in entities)
			entity.Load(serialiser);
		foreach (SaveGameEntity entity in entities)
			entity.PostLoad();
	}

	/// <summary>
	/// A hard save also writes to the signed-in Parse user. SaveComplete is sent in every case.
	/// </summary>
	public IEnumerator Save(bool hardSave)
	{
		if (disableSaving || !loaded)
		{
			Debug.Log("SaveGameUtility: saving is off");
		}
		else
		{
			List<SaveGameEntity> entities = FindEntities();
			foreach (SaveGameEntity entity in entities)
				entity.PreSave();

			Save(entities, new Serialiser(null));
			PlayerPrefs.SetInt(SaveExistsKey, 1);
			PlayerPrefs.Save();

			ParseUser user = ParseUser.CurrentUser;
			if (hardSave && user != null && ParseUtility.Instance != null)
			{
				Save(entities, new Serialiser(user));
				yield return StartCoroutine(ParseUtility.Instance.SaveParseUser(user));
			}
		}
		MessageManager.SendToListeners(new Message(gameObject, MessageID.SaveComplete));
	}

	private void Save(List<SaveGameEntity> entities, Serialiser serialiser)
	{
		foreach (SaveGameEntity entity in entities)
			entity.Save(serialiser);
	}

	private void OnLoadGameFromParse()
	{
		if (ParseUser.CurrentUser != null && ParseUtility.Instance != null)
			StartCoroutine(ParseUtility.Instance.CreateParseObjects());
	}

	private void OnParseObjectsUpdated()
	{
		if (ParseUser.CurrentUser == null)
			return;
		Load(FindEntities(), new Serialiser(ParseUser.CurrentUser));
		loaded = true;
		MessageManager.SendToListeners(new Message(gameObject, MessageID.OnFinishLoadSaveGame));
	}
}
