/*
 * A text box that captures a keyboard shortcut instead of typed text: key presses and releases are
 * intercepted, the current modifier keys and main key are recorded, and Text is rewritten in a
 * readable form such as "Ctrl + Shift + A". OnPreviewKeyDown updates modifierKeys and pressedKey
 * and then calls FormatHotkeyDown; OnPreviewKeyUp may flag a reset and calls FormatHotkeyUp. The
 * reset flag, shared by both handlers, makes the next key press start a fresh combination. Key
 * names come from a fixed display table first, then from the keyboard layout through user32
 * ToUnicode, then from the Key enum name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Text;

namespace AutoMate.Triggers.UI.WPF.Controls
{
    public class HotKeyTextBox : TextBox 
    {
        //pass-in the hotkey combination
        private ModifierKeys modifierKeys;
        /// <summary>
        /// Display names for keys whose Key enum names read poorly, such as D1 or Prior; keys not
        /// listed here fall back to GetCharFromKey and then to the enum name.
        /// </summary>
        private Dictionary<Key, string> m_KeyMappings;

        public HotKeyTextBox() 
        {
            InitKeyMappings();
        }

        private void InitKeyMappings() 
        {
            m_KeyMappings = new Dictionary<Key, string>();
            
            //Override some stuff for specific keys
            m_KeyMappings.Add(Key.D0, "0");
            m_KeyMappings.Add(Key.D1, "1");
            m_KeyMappings.Add(Key.D2, "2");
            m_KeyMappings.Add(Key.D3, "3");
            m_KeyMappings.Add(Key.D4, "4");
            m_KeyMappings.Add(Key.D5, "5");
            m_KeyMappings.Add(Key.D6, "6");
            m_KeyMappings.Add(Key.D7, "7");
            m_KeyMappings.Add(Key.D8, "8");
            m_KeyMappings.Add(Key.D9, "9");

            m_KeyMappings.Add(Key.A, "A");
            m_KeyMappings.Add(Key.B, "B");
            m_KeyMappings.Add(Key.C, "C");
            m_KeyMappings.Add(Key.D, "D");
            m_KeyMappings.Add(Key.E, "E");
            m_KeyMappings.Add(Key.F, "F");
            m_KeyMappings.Add(Key.G, "G");
            m_KeyMappings.Add(Key.H, "H");
            m_KeyMappings.Add(Key.I, "I");
            m_KeyMappings.Add(Key.J, "J");
            m_KeyMappings.Add(Key.K, "K");
            m_KeyMappings.Add(Key.L, "L");
            m_KeyMappings.Add(Key.M, "M");
            m_KeyMappings.Add(Key.N, "N");
            m_KeyMappings.Add(Key.O, "O");
            m_KeyMappings.Add(Key.P, "P");
            m_KeyMappings.Add(Key.Q, "Q");
            m_KeyMappings.Add(Key.R, "R");
            m_KeyMappings.Add(Key.S, "S");
            m_KeyMappings.Add(Key.T, "T");
            m_KeyMappings.Add(Key.U, "U");
            m_KeyMappings.Add(Key.V, "V");
            m_KeyMappings.Add(Key.W, "W");
            m_KeyMappings.Add(Key.X, "X");
            m_KeyMappings.Add(Key.Y, "Y");
            m_KeyMappings.Add(Key.Z, "Z");

            m_KeyMappings.Add(Key.NumPad0, "Num 0");
            m_KeyMappings.Add(Key.NumPad1, "Num 1");
            m_KeyMappings.Add(Key.NumPad2, "Num 2");
            m_KeyMappings.Add(Key.NumPad3, "Num 3");
            m_KeyMappings.Add(Key.NumPad4, "Num 4");
            m_KeyMappings.Add(Key.NumPad5, "Num 5");
            m_KeyMappings.Add(Key.NumPad6, "Num 6");
            m_KeyMappings.Add(Key.NumPad7, "Num 7");
            m_KeyMappings.Add(Key.NumPad8, "Num 8");
            m_KeyMappings.Add(Key.NumPad9, "Num 9");

            m_KeyMappings.Add(Key.Divide, "Num /");
            m_KeyMappings.Add(Key.Multiply, "Num *");
            m_KeyMappings.Add(Key.Subtract, "Num -");
            m_KeyMappings.Add(Key.Add, "Num +");
            m_KeyMappings.Add(Key.Decimal, "Num Del");


            m_KeyMappings.Add(Key.Next, "Page Down");
            m_KeyMappings.Add(Key.Prior, "Page Up");
            m_KeyMappings.Add(Key.Escape, "Esc");
            m_KeyMappings.Add(Key.Back, "Backspace"); 
            m_KeyMappings.Add(Key.Return, "Enter");
            m_KeyMappings.Add(Key.NumLock, "Num Lock");
            m_KeyMappings.Add(Key.Scroll, "Scroll Lock");
            m_KeyMappings.Add(Key.Capital, "Caps Lock");
            m_KeyMappings.Add(Key.Cancel, "Break");
        }

        /// <summary>
        /// Values passed as uMapType to user32 MapVirtualKey; only MAPVK_VK_TO_VSC is used in this
        /// class.
        /// </summary>
        public enum MapType : uint
        {
            MAPVK_VK_TO_VSC = 0x0,
            MAPVK_VSC_TO_VK = 0x1,
            MAPVK_VK_TO_CHAR = 0x2,
            MAPVK_VSC_TO_VK_EX = 0x3,
        }

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int ToUnicode(
                    uint wVirtKey,
                    uint wScanCode,
                    byte[] lpKeyState,
                    [System.Runtime.InteropServices.Out,
                    System.Runtime.InteropServices.MarshalAs
                      (System.Runtime.InteropServices.UnmanagedType.LPWStr)]
                    System.Text.StringBuilder pwszBuff,
                    int cchBuff,
                    uint wFlags);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool GetKeyboardState(byte[] lpKeyState);
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern uint MapVirtualKey(uint uCode, MapType uMapType);

        /// <summary>
        /// Converts the WPF Key to a virtual key, then to a scan code, and asks ToUnicode which
        /// character that key types under the current layout, passing a fresh 256-entry key-state
        /// array rather than one filled by GetKeyboardState. A return of 1 means exactly one
        /// character was written; 0 (no character), a negative value (dead key) or 2 or more all
        /// give an empty string.
        /// </summary>
        public static string GetCharFromKey(Key key)
        {
            int virtualKey = KeyInterop.VirtualKeyFromKey(key);
            byte[] keyboardState = new byte[256];
            uint scanCode = MapVirtualKey((uint)virtualKey, MapType.MAPVK_VK_TO_VSC);
            // Capacity 2 is passed as the buffer size, but only a single-character result is ever
            // used.
            StringBuilder result = new StringBuilder(2);
            int rc = ToUnicode((uint)virtualKey, scanCode, keyboardState, result, result.Capacity, 0);
            if (rc == 1)
            {
                return result[0].ToString();
            }
            else // Not valid - no actual character value
                return string.Empty;
        }

        /// <summary>
        /// Creates the user readable hot key value when a <see cref="KeyDown"/> event is fired.
        /// </summary>
        private void FormatHotkeyDown() 
        {
            // ModifierKeys is a flags enum, so ToString lists set flags in value order separated
            // by commas. Example: Control|Shift gives "Control, Shift", which after splitting and
            // trimming appends "Ctrl + Shift + ".
            string[] mods = modifierKeys.ToString().Split(new char[] { ',' });
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < mods.Length; i++) 
            {
                //Skip the "None" value
                if (mods[i].Trim() == "Control") 
                {
                    sb.Append("Ctrl + ");
                }
                else if (mods[i].Trim() != "None") 
                {
                    sb.Append(mods[i].Trim() + " + ");
                }
            }


            // Lookup order for the main key is the display table, then the layout character, then
            // the enum name. Example: Ctrl with D1 gives "Ctrl + 1" from the table, while Ctrl
            // with F5, which is not in the table and types no character, gives "Ctrl + F5".
            if (pressedKey != Key.None) 
            {
                if(m_KeyMappings.ContainsKey(pressedKey)) 
                {
                    sb.Append(m_KeyMappings[pressedKey]);
                }
                else
                {
                    string keyPressed = GetCharFromKey(pressedKey);
                    if(!String.IsNullOrWhiteSpace(keyPressed))
                    {
                        sb.Append(keyPressed);
                    } 
                    else 
                    {
                            sb.Append(pressedKey.ToString());
                    }
                }
            }
            
            //Something was selected
            if (sb.Length > 0)
                Text = sb.ToString();
            else
                Text = "None";
        }

        /// <summary>
        /// Differs from FormatHotkeyDown only at the end: with no main key recorded, Text becomes
        /// "None" even if modifiers are held, so releasing after pressing only modifiers clears the
        /// box.
        /// </summary>
        private void FormatHotkeyUp()
        {
            string[] mods = modifierKeys.ToString().Split(new char[] { ',' });
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < mods.Length; i++)
            {
                //Skip the "None" value
                if (mods[i].Trim() == "Control")
                {
                    sb.Append("Ctrl + ");
                }
                else if (mods[i].Trim() != "None")
                {
                    sb.Append(mods[i].Trim() + " + ");
                }
            }


            if (pressedKey != Key.None)
            {
                if (m_KeyMappings.ContainsKey(pressedKey))
                {
                    sb.Append(m_KeyMappings[pressedKey]);
                }
                else
                {
                    string keyPressed = GetCharFromKey(pressedKey);
                    if (!String.IsNullOrWhiteSpace(keyPressed))
                    {
                        sb.Append(keyPressed);
                    }
                    else
                    {
                        sb.Append(pressedKey.ToString());
                    }
                }

                Text = sb.ToString();
            }
            else
            {
                //Clear!
                Text = "None";
            }
        }

        /// <summary>
        /// Releasing a modifier or Windows key sets reset, so the next key press discards the
        /// stored combination and starts over. Marking the event handled keeps the release from
        /// reaching later handlers on the route.
        /// </summary>
        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {

            base.OnPreviewKeyUp(e);

            switch (e.Key)
            {
                case Key.None:
                case Key.LWin:
                case Key.RWin:
                case Key.LeftShift:
                case Key.RightShift:
                case Key.LeftCtrl:
                case Key.RightCtrl:
                case Key.LeftAlt:
                case Key.RightAlt:
                case Key.System:
                    //Dead-end modifiers (keep resetting until a valid combination is selected)
                    reset = true;
                    break;
            }

            FormatHotkeyUp();

            e.Handled = true;
        }

        /// <summary>
        /// The event is marked handled at the end, so Text changes only through FormatHotkeyDown
        /// and not through normal typing.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            // reset starts true, so the very first key press also begins from an empty
            // combination.
            if (reset)
            {
                pressedKey = Key.None;
                modifierKeys = ModifierKeys.None;
                reset = false;
            }

            //Record the modifier key bit flags
            if (e.KeyboardDevice.Modifiers != ModifierKeys.None)
            {
                modifierKeys = e.KeyboardDevice.Modifiers;
            }
            else
            {
                Key key = e.Key;
                // For a key in the Key enum ranges NumPad0 to Add or Subtract to NumLock, pressed
                // with no modifiers, the modifiers are cleared and a reset is scheduled so the
                // following press starts over.
                if ((key >= Key.NumPad0 && key <= Key.Add) || (key >= Key.Subtract && key <= Key.NumLock))
                {
                    //Reset
                    modifierKeys = ModifierKeys.None;
                    reset = true;
                }
                else if (e.SystemKey == Key.F10)
                {
                    modifierKeys = ModifierKeys.None;
                }
                else
                {
                    modifierKeys = ModifierKeys.Alt;
                }
            }

            //Handle the system keys
            if (e.SystemKey != Key.None)
            {
                switch (e.SystemKey)
                {
                    case Key.LeftAlt:
                    case Key.RightAlt:
                    case Key.System:
                        break;
                    default:
                        pressedKey = e.SystemKey;
                        break;
                }
            }
            else
            {
                // Modifier and Windows keys never become pressedKey, so pressing Ctrl alone right
                // after a reset shows "Ctrl + " with no main key.
                switch (e.Key)
                {

                    case Key.None:
                    case Key.LWin:
                    case Key.RWin:
                    case Key.LeftShift:
                    case Key.RightShift:
                    case Key.LeftCtrl:
                    case Key.RightCtrl:
                    case Key.LeftAlt:
                    case Key.RightAlt:
                    case Key.System:
                        break;
                    default:
                        pressedKey = e.Key;
                        break;
                }
            }


            FormatHotkeyDown();
            e.Handled = true;
        }

        /// <summary>
        /// Key.None means no main key yet, and both format methods then leave the key part out.
        /// </summary>
        private Key pressedKey = Key.None;
        private bool reset = true;

    }
}
