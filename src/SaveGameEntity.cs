/// <summary>
/// A part of the game state that SaveGameUtility starts fresh, saves and loads.
/// </summary>
public interface SaveGameEntity
{
	void InitDefault();
	void PreSave();
	void Save(Serialiser serialiser);
	void Load(Serialiser serialiser);
	void PostLoad();
}
