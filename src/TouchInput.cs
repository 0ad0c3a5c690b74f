/*
 * Feeds the on-screen controls into Rewired. Once ReInput reports ready, it takes custom
 * controller 0. From then on, every frame it copies the joystick axes and each touch button's
 * pressed state into that controller's named elements.
 */
using UnityEngine;
using Rewired;

public class TouchInput : MonoBehaviour
{
    public TouchButton jump;
    public TouchButton atack;
    public TouchButton special;
    public TouchButton next;
    public TouchButton prev;
    public TouchButton item;
    public TouchJoystick joystick;

    CustomController mobileController;
    bool initialized;

    void init()
    {
        mobileController = ReInput.controllers.GetCustomController(0);
        initialized = true;
    }

    void Update()
    {
        // Nothing is written until ReInput is ready; init runs only once, on the first ready
        // frame.
        if (!initialized)
        {
            if (ReInput.isReady)
                init();
            else
                return;
        }

        mobileController.SetAxisValue("Horizontal", joystick.GetHorizontal());
        mobileController.SetAxisValue("Vertical", joystick.GetVertical());
        mobileController.SetButtonValue("Jump", jump.isPressed);
        mobileController.SetButtonValue("Attack", atack.isPressed);
        mobileController.SetButtonValue("Special", special.isPressed);
        mobileController.SetButtonValue("Next", next.isPressed);
        mobileController.SetButtonValue("Prev", prev.isPressed);
        mobileController.SetButtonValue("Item", item.isPressed);
    }
}
