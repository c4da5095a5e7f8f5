/*
 * Shows a tooltip prefab under an anchor, creating it on show and destroying it on hide.
 * Mouse-hover events act only on a Windows 64 platform or target, and non-hover events only on
 * mobile, so each platform responds to its own kind of input. ForceDestroyTooltip skips that
 * check.
 */
using UnityEngine;

public class WIPIcon : MonoBehaviour
{
    [SerializeField] private GameObject tooltipPrefab;
    [SerializeField] private Transform tolltipAnchorPosition;
    private GameObject tootltip;

    public void ShowTooltip(bool mousehover)
    {
        if (IsRightConditionAndPlatform(mousehover))
        {
            tootltip = Instantiate(tooltipPrefab, tolltipAnchorPosition);
        }
    }

    public void HideTooltip(bool mousehover)
    {
        if (IsRightConditionAndPlatform(mousehover))
        {
            Destroy(tootltip);
        }
    }

    public void ForceDestroyTooltip()
    {
        Destroy(tootltip);
    }

    private bool IsRightConditionAndPlatform(bool mousehover)
    {
        return (!mousehover && Utils.IsMobilePlatformOrTarget()) ||
               (mousehover && Utils.IsWindows64PlatformOrTarget());
    }
}
