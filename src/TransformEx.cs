/*
 * Destroys every child of a transform; each is detached after the deferred Destroy so GetChild(0)
 * reaches the next child.
 */
using UnityEngine;

public static class TransformEx
{
    public static void DestroyChildren(this Transform root)
    {
        int numChildren = root.childCount;
        for (int i = 0; i < numChildren; ++i)
        {
            Transform T = root.GetChild(0);
            Object.Destroy(T.gameObject);
            T.parent = null;
        }
    }
}
