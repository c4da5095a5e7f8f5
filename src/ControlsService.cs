/*
 * Maps raw Unity keyboard and mouse input to named game actions through static queries that are
 * polled each frame and keep no state. Most checks use GetKeyDown, so they are true only on the
 * frame a key goes down. Escape is used by both the close-window and the options checks, so one
 * press satisfies both.
 */
using UnityEngine;

public static class ControlsService
{
    public static bool GetCloseWindowKeyPressed()
    {
        return Input.GetKeyDown(KeyCode.Mouse1) || Input.GetKeyDown(KeyCode.Escape);
    }

    public static bool GetOptionsKeyPressed()
    {
        return Input.GetKeyDown(KeyCode.Escape);
    }

    public static bool GetDealKeyPressed()
    {
        return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter);
    }

    public static bool GetNoDealKeyPressed()
    {
        return Input.GetKeyDown(KeyCode.Delete) || Input.GetKeyDown(KeyCode.KeypadPeriod);
    }

    /// <summary>
    /// With keyDown true only the first frame of a key press counts, while false reports the key on
    /// every frame it is held. In both modes any upward scroll in that frame counts, because
    /// mouseScrollDelta is read per frame.
    /// </summary>
    public static bool GetIncrementOfferKeyPressed(bool keyDown)
    {
        if (keyDown)
            return Input.GetKeyDown(KeyCode.PageUp) || Input.GetKeyDown(KeyCode.KeypadPlus) || Input.mouseScrollDelta.y > 0;
        else
            return Input.GetKey(KeyCode.PageUp) || Input.GetKey(KeyCode.KeypadPlus) || Input.mouseScrollDelta.y > 0;
    }

    /// <summary>
    /// Mirror of the increment check: PageDown, keypad minus or a downward scroll, with the same
    /// keyDown meaning.
    /// </summary>
    public static bool GetDecrementOfferKeyPressed(bool keyDown)
    {
        if (keyDown)
            return Input.GetKeyDown(KeyCode.PageDown) || Input.GetKeyDown(KeyCode.KeypadMinus) || Input.mouseScrollDelta.y < 0;
        else
            return Input.GetKey(KeyCode.PageDown) || Input.GetKey(KeyCode.KeypadMinus) || Input.mouseScrollDelta.y < 0;
    }

    public static bool GetTabletKeyPressed()
    {
        return Input.GetKeyDown(KeyCode.Tab);
    }

    public static bool GetDialogueChoiceButton1Pressed()
    {
        return Input.GetKeyDown(KeyCode.Alpha1);
    }
    
    public static bool GetDialogueChoiceButton2Pressed()
    {
        return Input.GetKeyDown(KeyCode.Alpha2);
    }
    
    public static bool GetDialogueChoiceButton3Pressed()
    {
        return Input.GetKeyDown(KeyCode.Alpha3);
    }
    
    public static bool GetDialogueChoiceButton4Pressed()
    {
        return Input.GetKeyDown(KeyCode.Alpha4);
    }
}
