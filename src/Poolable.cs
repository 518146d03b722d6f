/*
 * Base component that keeps the SimplePool given by SetPoolManager and hands a GameObject back to
 * it through PoolMe; Reset is an empty hook for subclasses.
 */
using UnityEngine;

public abstract class Poolable : MonoBehaviour
{
    #region members
    public SimplePool pooler = null;
	public MonoBehaviour listener = null;
	#endregion

	#region public methods
	public void SetPoolManager(SimplePool pool)
	{
		pooler = pool;
	}

	public void PoolMe(GameObject obj)
	{
		pooler.PoolMe(obj);
	}

	public virtual void Reset()
	{
		
	}
	#endregion
}
