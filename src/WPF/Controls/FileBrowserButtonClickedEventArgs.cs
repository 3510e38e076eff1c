/*
 * Event arguments carrying only a settable Handled flag, false until a handler sets it.
 */
using System;

namespace AutoMate.Triggers.UI.WPF.Controls
{
    public class FileBrowserButtonClickedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
