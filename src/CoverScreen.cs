/*
 * A ScreenBase screen that adds no behaviour of its own.
 */
using UnityEngine;

public class CoverScreen : ScreenBase
{
    void Start()
    {
    }

    void Update()
    {
    }
}
