/*
 * Picks a random skin colour and maps each colour to an opaque tint through an extension method on
 * the enum.
 */
using UnityEngine;

/// <summary>
/// Values run contiguously from 0 (CustomerAppearanceTest steps through them by int).
/// </summary>
public enum SkinColor
{
    PALE,
    LIGHT,
    MEDIUM,
    TAN,
    BROWN,
    DARK
}
public static class SkinColorMethods
{
    public static SkinColor GetRandomSkinColor()
    {
        // Passes the number of enum values, six here, to Utils and casts the returned index
        // straight back to SkinColor, which relies on the values running from 0 with no gaps.
        return (SkinColor)Utils.GetRandomIndexForList(System.Enum.GetValues(typeof(SkinColor)).Length);
    }

    public static Color GetColor(this SkinColor skinColor)
    {
        switch (skinColor)
        {
            case SkinColor.PALE: return new Color32(255, 224, 203, 255);
            case SkinColor.LIGHT: return new Color32(241, 194, 160, 255);
            case SkinColor.MEDIUM: return new Color32(224, 172, 125, 255);
            case SkinColor.TAN: return new Color32(198, 134, 86, 255);
            case SkinColor.BROWN: return new Color32(141, 85, 54, 255);
            // DARK lands here, and so does any int cast to SkinColor outside the named values.
            default: return new Color32(92, 56, 36, 255);
        }
    }
}
