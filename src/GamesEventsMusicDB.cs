using UnityEngine;
using System.Collections.Generic;

public class GamesEventsMusicDB : MonoBehaviour {

	/////////////////////////////////////////////////////////
	// These need to exist because the arrays can't be serialized when part of a scriptable obj BUT they can on a mono script which are scene based.
	/////////////////////////////////////////////////////////

	public List<MonoBehaviour> eventsList = new List<MonoBehaviour>();
	/// <summary>
	/// These lists sit on a scene MonoBehaviour so that Unity can serialize them.
	/// </summary>
	public List<MonoBehaviour> sceneGamesList = new List<MonoBehaviour>();

}
