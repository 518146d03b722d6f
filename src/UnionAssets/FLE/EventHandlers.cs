/*
 * Declares two handler signatures: one taking a CEvent, one taking nothing.
 */
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE {
	public delegate void DataEventHandlerFunction(CEvent e);
	public delegate void EventHandlerFunction();
}
