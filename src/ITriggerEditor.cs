namespace AutoMate.Triggers.UI
{
    /// <summary>
    /// The minimal editor contract: the bound trigger plus error reporting.
    /// </summary>
    public interface ITriggerEditor
    {
        /// <summary>
        /// Fires when a trigger editor is unable to operate/continue to operate due to an error condition.
        /// </summary>
        event TriggerUIErrorEventHandler UIError;

        /// <summary>
        /// Gets the Trigger bound to this editor.
        /// </summary>
        Trigger Trigger { get; }

    }

}
