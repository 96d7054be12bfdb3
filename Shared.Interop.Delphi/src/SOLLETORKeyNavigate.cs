/*
 * Moves focus and changes selections inside a WinForms container from raw key messages. The two
 * ProcessCmdKey overloads filter message kinds and pass a key to ProcessCmd. ProcessCmd finds the
 * innermost focused control through GetActiveControl and handles Tab, Shift+Tab, the arrow keys,
 * Return and Space. A true result tells the caller that the key was consumed.
 */
using System;
using System.Windows.Forms;

namespace Shared.Interop.Delphi
{
    public class SOLLETORKeyNavigate
    {
        private enum VKeys
        {
            VK_TAB = 0x09,
            VK_SHIFT = 0x10,
            VK_SPACE = 0x20,
            VK_LEFT = 0x25,
            VK_UP = 0x26,
            VK_RIGHT = 0x27,
            VK_DOWN = 0x28,
            VK_RETURN = 0x28
        }
        /// <summary>
        /// Container whose tab order is walked; set once by the constructor.
        /// </summary>
        ContainerControl container;
        /// <summary>
        /// Innermost focused control, read again from the container at the start of every
        /// ProcessCmd call and after each focus move.
        /// </summary>
        Control activeCtl;

        public SOLLETORKeyNavigate(ContainerControl containerControl)
        {
            container = containerControl;
        }

        /// <summary>
        /// Descends through each nested container's ActiveControl until reaching one that is not a
        /// ContainerControl; yields null if a level has no active control, since null is not a
        /// ContainerControl.
        /// </summary>
        Control GetActiveControl(ContainerControl c)
        {
            Control ctl = c.ActiveControl;
            if (ctl is ContainerControl)
                return GetActiveControl(ctl as ContainerControl);
            else
                return ctl;
        }

        /// <summary>
        /// Handles only key-up (0x101) and takes the key code from WParam, which carries no
        /// modifier bits, so Shift+Tab arrives here as plain Tab.
        /// </summary>
        public bool ProcessCmdKey(ref Message msg)
        {
            if (msg.Msg == 0x101)
            {
                return ProcessCmd((Keys)(Int32)msg.WParam);
            }
            return false;
        }

        /// <summary>
        /// Handles key-down and system key-down (0x100, 0x104); keyData already carries modifier
        /// bits, so the Shift+Tab case can match.
        /// </summary>
        public bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (msg.Msg == 0x100 || msg.Msg == 0x0104)
            {
                return ProcessCmd(keyData);
            }
            return false;
        }

        private bool ProcessCmd(Keys keyData)
        {
            activeCtl = GetActiveControl(container);
            switch (keyData)
            {
                // Moves forward through tab stops without wrapping. At the last control it tries
                // again with wrapping to the first, but it then returns false, so the caller still
                // sees the key as unhandled.
                case Keys.Tab:
                    if (container.SelectNextControl(activeCtl, true, true, true, false))
                    {
                        activeCtl = GetActiveControl(container);
                        return true;
                    }
                    else if (container.SelectNextControl(activeCtl, true, true, true, true))
                    {
                        activeCtl = GetActiveControl(container);
                    }
                    break;
                // Tab's value (9) already contains LButton's bit (1), so this label equals
                // Shift+Tab.
                case Keys.Shift | Keys.LButton | Keys.Tab:
                    if (container.SelectNextControl(activeCtl, false, true, true, false))
                    {
                        activeCtl = GetActiveControl(container);
                        return true;
                    }
                    // At the first control no backward move is made; the container is recorded and
                    // the key is left unhandled.
                    activeCtl = container;
                    break;
                case Keys.Left:
                case Keys.Up:
                    activeCtl = GetActiveControl(container);
                    // Steps a combo box back one item. The key is consumed even when the index is
                    // 0 or -1, where it does not change.
                    if (activeCtl is ComboBox)
                    {
                        if ((activeCtl as ComboBox).SelectedIndex > 0)
                        {
                            (activeCtl as ComboBox).SelectedIndex -= 1;
                        }
                        return true;
                    }
                    break;
                case Keys.Right:
                case Keys.Down:
                    activeCtl = GetActiveControl(container);
                    if (activeCtl is ComboBox)
                    {
                        // Example: with 3 items, index 2 stays put and -1 becomes 0; the key is
                        // consumed either way.
                        if ((activeCtl as ComboBox).SelectedIndex < (activeCtl as ComboBox).Items.Count - 1)
                        {
                            (activeCtl as ComboBox).SelectedIndex += 1;
                        }
                        return true;
                    }
                    break;
                case Keys.Return:
                case Keys.Space:
                    // Перевіряємо, чи активний контрол є кнопкою
                    activeCtl = GetActiveControl(container);
                    // Clicks the button, then moves focus to the container; any other control type
                    // falls through to return false.
                    if (activeCtl is Button)
                    {
                        (activeCtl as Button).PerformClick();
                        // Повертаємо фокус батьківському елементу
                        container.Focus();
                        return true;
                    }
                    break;
            }

            return false;
        }
    }
}
