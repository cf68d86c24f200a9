// Stand-in for the InControl input library (not InControl itself): pads that the host attaches
// and sets, written from what the game's scripts call. No device drivers behind it.
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    /// <summary>
    /// This stub has fifteen members only, while InControl's own InputControlType has many more,
    /// such as Start, Back and the triggers.
    /// </summary>
    public enum InputControlType
    {
        LeftStickX, LeftStickY, RightStickX, RightStickY,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        Action1, Action2, Action3, Action4,
        LeftBumper, RightBumper, Menu
    }

    // A button or an axis. The host sets it between frames; the input update commits it.
    public sealed class InputControl
    {
        internal float next, last;

        public float Value { get; private set; }
        public bool IsPressed => Value != 0;
        public bool WasPressed => IsPressed && last == 0;

        internal bool Commit()
        {
            last = Value;
            Value = next;
            return Value != 0 && Value != last;
        }

        public static implicit operator bool(InputControl control) => control.IsPressed;
        public static implicit operator float(InputControl control) => control.Value;
    }

    public sealed class TwoAxisInputControl
    {
        internal InputControl x, y;

        public InputControl Up, Down, Left, Right;
        public float X => x.Value;
        public float Y => y.Value;
    }

    public sealed class InputDevice
    {
        public static readonly InputDevice Null = new InputDevice();
        readonly Dictionary<InputControlType, InputControl> controls = new Dictionary<InputControlType, InputControl>();
        internal int lastInput;

        public InputDevice()
        {
            foreach (InputControlType type in System.Enum.GetValues(typeof(InputControlType)))
                controls[type] = new InputControl();
            // DPad gets no x or y here, so its X and Y throw NullReferenceException, and Direction
            // gets no Up, Down, Left or Right. In InControl both offer all of these.
            DPad = new TwoAxisInputControl { Up = DPadUp, Down = DPadDown, Left = DPadLeft, Right = DPadRight };
            Direction = new TwoAxisInputControl { x = LeftStickX, y = LeftStickY };
        }

        public TwoAxisInputControl DPad { get; }
        public TwoAxisInputControl Direction { get; }

        public InputControl LeftStickX => controls[InputControlType.LeftStickX];
        public InputControl LeftStickY => controls[InputControlType.LeftStickY];
        public InputControl RightStickX => controls[InputControlType.RightStickX];
        public InputControl RightStickY => controls[InputControlType.RightStickY];
        public InputControl DPadUp => controls[InputControlType.DPadUp];
        public InputControl DPadDown => controls[InputControlType.DPadDown];
        public InputControl DPadLeft => controls[InputControlType.DPadLeft];
        public InputControl DPadRight => controls[InputControlType.DPadRight];
        public InputControl Action1 => controls[InputControlType.Action1];
        public InputControl Action2 => controls[InputControlType.Action2];
        public InputControl Action3 => controls[InputControlType.Action3];
        public InputControl Action4 => controls[InputControlType.Action4];
        public InputControl LeftBumper => controls[InputControlType.LeftBumper];
        public InputControl RightBumper => controls[InputControlType.RightBumper];
        public bool MenuWasPressed => controls[InputControlType.Menu].WasPressed;

        public InputControl GetControl(InputControlType controlType) => controls[controlType];

        // Host side: holds a button (1) or lets it go (0), or sets an axis.
        public void SetControl(InputControlType controlType, float value) => controls[controlType].next = value;

        internal void Commit()
        {
            foreach (InputControl control in controls.Values)
                if (control.Commit())
                    lastInput = Time.frameCount;
        }
    }

    public static class InputManager
    {
        static readonly List<InputDevice> devices = new List<InputDevice>();

        static InputManager()
        {
            EngineHost.InputUpdate += Update;
        }

        /// <summary>
        /// Devices is a mutable List here, while InControl exposes it as a read-only collection.
        /// </summary>
        public static List<InputDevice> Devices => devices;

        // The pad with the latest input, else one with none.
        public static InputDevice ActiveDevice { get; private set; } = InputDevice.Null;

        // Host side: at most four pads.
        public static void AttachDevice(InputDevice inputDevice)
        {
            if (devices.Count < 4)
                devices.Add(inputDevice);
        }

        public static void DetachAll()
        {
            devices.Clear();
            ActiveDevice = InputDevice.Null;
        }

        static void Update()
        {
            foreach (InputDevice device in devices)
            {
                device.Commit();
                if (device.lastInput > ActiveDevice.lastInput)
                    ActiveDevice = device;
            }
        }
    }
}

// The scripts name this namespace; nothing in it is used.
namespace InControl.NativeDeviceProfiles
{
    sealed class NativeInputDeviceProfile
    {
    }
}
