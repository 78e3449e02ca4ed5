// A stand-in for VRTK, the VR toolkit: the controller's button events, raised by the device's calls
// PressTrigger, PressGrip and ReleaseGrip (made by the example and the tests in the device's place).
using UnityEngine;

namespace VRTK
{
    public struct ControllerInteractionEventArgs
    {
    }

    public delegate void ControllerInteractionEventHandler(object sender, ControllerInteractionEventArgs e);

    public class VRTK_ControllerEvents : MonoBehaviour
    {
        public event ControllerInteractionEventHandler TriggerPressed;
        public event ControllerInteractionEventHandler GripPressed;
        public event ControllerInteractionEventHandler GripReleased;

        public void PressTrigger() => TriggerPressed?.Invoke(this, new ControllerInteractionEventArgs());

        public void PressGrip() => GripPressed?.Invoke(this, new ControllerInteractionEventArgs());

        public void ReleaseGrip() => GripReleased?.Invoke(this, new ControllerInteractionEventArgs());
    }
}
