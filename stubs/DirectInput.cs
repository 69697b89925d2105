// Stand-in for Managed DirectX 9 DirectInput (Microsoft.DirectX.DirectInput): keyboard and mouse
// read from the Windows Forms events of the window handed to SetCooperativeLevel. A key or button
// that goes down and up between two reads is still reported as held on the next read.
// Only the members the game calls are declared.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
    public class Device : IDisposable
    {
        private static readonly Dictionary<Keys, Key> KeyMap = new Dictionary<Keys, Key>
        {
            { Keys.Escape, Key.Escape },
            { Keys.D0, Key.D0 }, { Keys.D1, Key.D1 }, { Keys.D2, Key.D2 }, { Keys.D3, Key.D3 }, { Keys.D4, Key.D4 },
            { Keys.D5, Key.D5 }, { Keys.D6, Key.D6 }, { Keys.D7, Key.D7 }, { Keys.D8, Key.D8 }, { Keys.D9, Key.D9 },
            { Keys.OemMinus, Key.Minus }, { Keys.Back, Key.Back }, { Keys.Return, Key.Return },
            { Keys.Q, Key.Q }, { Keys.Z, Key.Z }, { Keys.X, Key.X }, { Keys.C, Key.C },
            { Keys.Up, Key.UpArrow }, { Keys.Down, Key.DownArrow }, { Keys.Left, Key.LeftArrow }, { Keys.Right, Key.RightArrow },
        };

        private readonly Guid kind;
        private Control window;
        // Held now, and pressed since the last read (latched until reported once).
        private readonly HashSet<Key> keysHeld = new HashSet<Key>(), keysLatched = new HashSet<Key>();
        private readonly bool[] buttonsHeld = new bool[3], buttonsLatched = new bool[3];

        public Device(Guid deviceGuid) { kind = deviceGuid; }

        /// <summary>Starts listening to the window's keyboard (keyboard device) or mouse buttons (mouse device).</summary>
        public void SetCooperativeLevel(Control control, CooperativeLevelFlags flags)
        {
            // The flags argument is ignored here, and input comes only from the Windows Forms
            // events of this one control, whereas DirectInput reads the device itself and applies
            // the foreground, background and exclusive rules named by the flags.
            Unhook();
            window = control;
            if (kind == SystemGuid.Keyboard)
            {
                window.KeyDown += OnKeyDown;
                window.KeyUp += OnKeyUp;
            }
            else if (kind == SystemGuid.Mouse)
            {
                window.MouseDown += OnMouseDown;
                window.MouseUp += OnMouseUp;
            }
            if (window is Form form) form.Deactivate += OnFocusLost;
            else window.LostFocus += OnFocusLost;
        }

        /// <summary>
        /// Acquire does nothing in this stub, and reading a device without calling it still works;
        /// in DirectInput a device must be acquired before its state can be read.
        /// </summary>
        public void Acquire() { }

        public void Poll() { }

        /// <summary>Keys held now or pressed since the last call.</summary>
        public Key[] GetPressedKeys()
        {
            Key[] keys = keysHeld.Union(keysLatched).ToArray();
            keysLatched.Clear();
            return keys;
        }

        /// <summary>Buttons held now or pressed since the last read.</summary>
        public MouseState CurrentMouseState
        {
            get
            {
                var state = new MouseState(buttonsHeld.Zip(buttonsLatched, (held, latched) => (byte)(held || latched ? 0x80 : 0)).ToArray());
                Array.Clear(buttonsLatched, 0, buttonsLatched.Length);
                return state;
            }
        }

        public void Dispose() { Unhook(); }

        private void Unhook()
        {
            if (window == null) return;
            window.KeyDown -= OnKeyDown;
            window.KeyUp -= OnKeyUp;
            window.MouseDown -= OnMouseDown;
            window.MouseUp -= OnMouseUp;
            if (window is Form form) form.Deactivate -= OnFocusLost;
            else window.LostFocus -= OnFocusLost;
            window = null;
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (!KeyMap.TryGetValue(e.KeyCode, out Key key)) return;
            keysHeld.Add(key);
            keysLatched.Add(key);
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (KeyMap.TryGetValue(e.KeyCode, out Key key)) keysHeld.Remove(key);
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            int i = ButtonIndex(e.Button);
            if (i < 0) return;
            buttonsHeld[i] = true;
            buttonsLatched[i] = true;
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            int i = ButtonIndex(e.Button);
            if (i >= 0) buttonsHeld[i] = false;
        }

        private void OnFocusLost(object sender, EventArgs e)
        {
            keysHeld.Clear();
            Array.Clear(buttonsHeld, 0, buttonsHeld.Length);
        }

        private static int ButtonIndex(MouseButtons button) =>
            button == MouseButtons.Left ? 0 : button == MouseButtons.Right ? 1 : button == MouseButtons.Middle ? 2 : -1;
    }

    public struct MouseState
    {
        private readonly byte[] buttons;

        internal MouseState(byte[] buttons) { this.buttons = buttons; }

        /// <summary>Index 0 left, 1 right, 2 middle; nonzero = held.</summary>
        public byte[] GetMouseButtons() => (byte[])(buttons ?? new byte[3]).Clone();
    }

    public static class SystemGuid
    {
        /// <summary>
        /// These are not the DirectInput system device GUIDs; here they only need to differ from
        /// each other so that the device kind can be told apart.
        /// </summary>
        public static readonly Guid Keyboard = new Guid("00000000-0000-0000-0000-00000000004b");
        public static readonly Guid Mouse = new Guid("00000000-0000-0000-0000-00000000004d");
    }

    [Flags] public enum CooperativeLevelFlags { Foreground = 1, Background = 2, NonExclusive = 4 }

    public enum Key
    {
        Escape, D0, D1, D2, D3, D4, D5, D6, D7, D8, D9, Minus, Back, Return,
        Q, Z, X, C, UpArrow, DownArrow, LeftArrow, RightArrow,
    }

    public class InputException : Exception { }
}
