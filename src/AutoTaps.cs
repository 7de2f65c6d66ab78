/*
 * Passes an activation request straight on to the assigned TapTap component.
 */
using UnityEngine;

public class AutoTaps : MonoBehaviour
{
    public TapTap taptap;

    public void ActivateAutoTaps()
    {
        taptap.ActivateMe();
    }
}
