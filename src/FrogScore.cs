/*
 * Declares no members beyond what Poolable provides.
 */
using UnityEngine;

public class FrogScore : Poolable {

	
}
