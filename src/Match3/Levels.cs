/*
 * Stores the inspector-edited list of level definitions on a component.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Match3
{
	public class Levels : MonoBehaviour
	{
		public List<LevelData> levelDatas;
	}
}
