/*
 * A singleton that takes part in save-game handling through the SaveGameEntity interface. Start
 * and each of the five save-game hooks (default init, pre-save, save, load, post-load) have empty
 * bodies, so calling them has no effect.
 */
using UnityEngine;
using WelteTix;
using AssemblyCSharp;

public class AchievementManager : Singleton<AchievementManager>, SaveGameEntity
{
    /// <summary>
    /// Hides the base Instance with a typed one. The getter casts the shared mInstance with as, so
    /// it yields null if that field holds another type, and the setter writes that shared field.
    /// </summary>
    public static new AchievementManager Instance
    {
        get { return mInstance as AchievementManager; }
        set { mInstance = value; }
    }

	////////////////////////////////////////////////////////////////////////////////////////////
	// Start()                                                                                //
	////////////////////////////////////////////////////////////////////////////////////////////
	void Start()
	{

	}

	/////////////////////////////////////////////////////////////////////////////////////////////
    // SaveGameEntity                                                           INTERFACE      //
    /////////////////////////////////////////////////////////////////////////////////////////////
    #region SaveGameEntity

    public void InitDefault()
    {

    }

    public void PreSave()
    {

    }

    public void Save(Serialiser serialiser)
    {                

    }

    public void Load(Serialiser serialiser)
    {

    }

    public void PostLoad()
    {

    }
    #endregion    
}
