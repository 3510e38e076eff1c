namespace AutoMate.Triggers.UI {

    using System;

    #region ToggleEditorVisibilityEventArgs class...
    /// <summary>
    /// Defines the event arguments to be passed with a request to hide or show a 
    /// window container that hosts an editor.
    /// </summary>
    public class ToggleEditorVisibilityEventArgs : EventArgs {

        /// <summary>
        /// True asks the host to show the window; false asks it to hide it, for example when the
        /// editor moves to an in-ribbon editor.
        /// </summary>
        public bool ShowWindow { get; set; }
    }
    #endregion

    #region TriggerUIErrorEventArgs class...
    public class TriggerUIErrorEventArgs : EventArgs {

        /// <summary>
        /// The exception raised inside the editor or the UI library, passed on unchanged to the
        /// pane's listeners.
        /// </summary>
        public Exception Error { get; set; }
    }
    #endregion

    #region TriggerValidatingEventArgs class...
    public class TriggerValidatingEventArgs : EventArgs {

        /// <summary>
        /// Starts as false, so validation fails unless a handler sets it to true.
        /// </summary>
        public bool IsValid { get; set; }
        public TriggerUILibrary Library { get; set; }
        public IBinder Binder { get; set; }
        public bool Handled { get; set; }
    }
    #endregion
}
