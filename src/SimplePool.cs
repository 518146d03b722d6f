/*
 * Recycles instances of original. CreateObject hands out the most recently returned inactive
 * instance, or instantiates a new child when none is available, and PoolMe deactivates an instance
 * and makes it available again. Instances sit under parent, or under a shared _PoolHolder object
 * when no parent is assigned. Every instance must carry a Poolable component, which is told its
 * pool on each hand-out. On destroy, a pool on the shared holder destroys only its own instances;
 * otherwise it destroys its whole parent.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimplePool : MonoBehaviour
{
	public GameObject original = null;
	public int preAlloc = 0;
    public GameObject parent;
    public bool setListener;
    public MonoBehaviour listener;

    public List<GameObject> available = new List<GameObject>();
	public List<GameObject> currentActive = new List<GameObject>();
    private bool usesSharedHolder = false;

	void Start()
	{
        // A pool with no parent uses the one shared _PoolHolder and creates it if absent.
        // usesSharedHolder records this so OnDestroy leaves the holder in place.
        if(GameObject.Find("_PoolHolder") == null && parent == null)
        {        
            parent = new GameObject("_PoolHolder");
            parent.transform.position = Vector3.zero;
            usesSharedHolder = true;
        }
        else if (parent == null)
        {
            parent = GameObject.Find("_PoolHolder");
            usesSharedHolder = true;
        }

		for( int index=0; index < preAlloc; ++index )
		{
			GameObject obj = NGUITools.AddChild( parent, original);
			obj.SetActive(false);
			
			available.Add(obj);

            // The listener is assigned only when an instance is created; reused instances keep the
            // one they had.
            if (setListener)
                obj.GetComponent<Poolable>().listener = listener;
		}
	}

    /// <summary>
    /// A reused instance is taken from the end of available, reparented under the given parent, and
    /// has its scale and Poolable state reset. A new instance is placed under the given parent and
    /// is not Reset.
    /// </summary>
    public GameObject CreateObject(GameObject parent, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
    {
        if (available.Count > 0)
        {
            GameObject obj = available[available.Count - 1];
            obj.transform.parent = parent.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = position;
            obj.transform.localRotation = rotation;

            obj.GetComponent<Poolable>().SetPoolManager(this);
            obj.GetComponent<Poolable>().Reset();

            // Activate
            obj.SetActive(true);

            // Remove from inactive
            available.RemoveAt(available.Count - 1);

            // Put into active
            currentActive.Add(obj);

            return obj;
        }

        GameObject newobj = NGUITools.AddChild(parent, original);
        newobj.GetComponent<Poolable>().SetPoolManager(this);

        newobj.transform.localPosition = position;
        newobj.transform.localRotation = rotation;

        if (setListener)
            newobj.GetComponent<Poolable>().listener = listener;

        currentActive.Add(newobj);

        return newobj;
    }

    /// <summary>
    /// Found once and cached. It is used only to scale mouse positions.
    /// </summary>
    private static UIRoot root;
    private static UIRoot Root
    {
        get
        {
            if (root == null)
            {
                root = FindObjectOfType<UIRoot>();
            }
            return root;
        }
    }

    private int uiLayer = 8;
    public GameObject CreateObjectAtMousePos()
    {
        if (gameObject.layer != uiLayer)
        {
            WelteTix.DebugLog.Error("trying to spawn particle on the wrong layer", WelteTix.DebugType.UI);
            return null;
        }

        // Mouse pixels become offsets from the screen centre, then are divided by screen width
        // times the UIRoot scale. E.g. width 1000, height 600, root scale 0.002 and mouse (750,
        // 300) give (250, 0) and then (125, 0).
        Vector3 mousePosition = Input.mousePosition;
        
        mousePosition.x -= Screen.width * .5f;
        mousePosition.y -= Screen.height * .5f;
        float normalisationFactor =
            1/(Screen.width*Root.gameObject.transform.localScale.x);
        mousePosition *= normalisationFactor;


        return CreateObject(mousePosition, default(Quaternion), true);
    }

    public GameObject CreateObjectWithOgRot(Vector3 position = default(Vector3))
    {
        return CreateObject(position, original.transform.rotation);
    }

    /// <summary>
    /// Unlike the overload that takes a parent, a reused instance keeps its last parent, scale and
    /// Poolable state. localPos chooses whether position is relative to that parent or in world
    /// space.
    /// </summary>
    public GameObject CreateObject(Vector3 position, Quaternion rotation = default(Quaternion), bool localPos = true)
    {
        GameObject obj = null;
        if (available.Count > 0)
        {
            // Get object from available pool
            obj = available[available.Count - 1];

            // Activate
            obj.GetComponent<Poolable>().SetPoolManager(this);
            obj.SetActive(true);

            // Remove from inactive
            available.RemoveAt(available.Count - 1);

            // Put into active
            currentActive.Add(obj);
        }
        else
        {
            // No objects available
            obj = NGUITools.AddChild(parent, original);
            obj.GetComponent<Poolable>().SetPoolManager(this);

            if (setListener)
                obj.GetComponent<Poolable>().listener = listener;

            currentActive.Add(obj);
        }
        // Set transform
        if (localPos)
        {
            obj.transform.localPosition = position;
        }
        else
        {
            obj.transform.position = position;
        }
        obj.transform.localRotation = rotation;
		

		return obj;
    }

    public void BroadcastToObjects(string method)
    {
        // With a shared holder, this reaches every pool's instances under it, not only this
        // pool's.
        if (parent != null)
            parent.BroadcastMessage(method,SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Destroys the parent, or only this pool's objects when the parent is the shared holder.
    /// </summary>
    void OnDestroy()
    {
        if (usesSharedHolder)
        {
            // Unity's destroyed-object check skips instances that were already destroyed
            // elsewhere.
            foreach (GameObject obj in available)
                if (obj) Destroy(obj);
            foreach (GameObject obj in currentActive)
                if (obj) Destroy(obj);
        }
        else if (parent)
            Destroy(parent);
    }

    public void PoolMe(GameObject obj)
    {
        // The instance is neither reparented nor reset here; the CreateObject overload that takes
        // a parent does that on reuse.
        obj.SetActive(false);

        currentActive.Remove(obj);
        available.Add(obj);
    }
}
