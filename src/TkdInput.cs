/*
 * Builds one frame's button state for a player. When player 0 is queried with exactly one joystick
 * connected, the D-pad axis and fixed joystick buttons are read and the passed keys are ignored.
 * Otherwise, each button reflects whether its given key is held.
 */
using UnityEngine;
using tkd;

internal static class TkdInput
{
    static public Input2 Get(int player, KeyCode fwd, KeyCode bwd, KeyCode block,
                            KeyCode low, KeyCode high, KeyCode power)
    {
        var input = new Input2();
        input.Action = 0;

        if (player == 0 && Input.GetJoystickNames().Length == 1)
        {
            // The 0.1 threshold keeps small axis values from registering as forward or backward.
            input.ButtonForward |= Input.GetAxis("DPad") > 0.1f;
            input.ButtonBackward |= Input.GetAxis("DPad") < -0.1f;
            input.ButtonLow |= Input.GetKey(KeyCode.JoystickButton0);
            input.ButtonHigh |= Input.GetKey(KeyCode.JoystickButton1);
            input.ButtonBlock |= Input.GetKey(KeyCode.JoystickButton4);
            input.ButtonPower |= Input.GetKey(KeyCode.JoystickButton5);
            return input;
        }

        input.ButtonForward = Input.GetKey(fwd);
        input.ButtonBackward = Input.GetKey(bwd);

        input.ButtonBlock = Input.GetKey(block);
        input.ButtonLow = Input.GetKey(low);
        input.ButtonHigh = Input.GetKey(high);
        input.ButtonPower = Input.GetKey(power);

        return input;
    }

}
