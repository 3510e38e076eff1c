namespace AutoMate.Triggers.UI {

    using System;

    #region TriggerChangedEventArgs class...
    /// <summary>
    /// Defines the event arguments to be passed with the TriggerChanged event.
    /// </summary>
    public class TriggerChangedEventArgs : EventArgs {

        /// <summary>
        /// The editor's own cloned binder, not the instance the caller passed in.
        /// </summary>
        public IBinder Binder { get; set; }
        public TriggerUILibrary Library { get; set; }
    }
    #endregion

    #region TriggerChangingEventArgs class...
    /// <summary>
    /// Defines the event arguments to be passed with the TriggerChanging event.
    /// </summary>
    public class TriggerChangingEventArgs : EventArgs {

        /// <summary>
        /// True when raised from RaiseTriggerChangingEvent, which runs only after validation has
        /// passed.
        /// </summary>
        public bool IsValidated { get; set; }
        public IBinder Binder { get; set; }
        public TriggerUILibrary Library { get; set; }
    }
    #endregion
}
