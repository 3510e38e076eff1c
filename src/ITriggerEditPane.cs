namespace AutoMate.Triggers.UI
{
    /// <summary>
    /// The contract for a pane that edits one Trigger. It has to round-trip field values through an
    /// IBinder and report whether its input is valid.
    /// </summary>
    public interface ITriggerEditPane
    {
        /// <summary>
        /// Fires when a trigger edit pane is unable to operate/continue to operate due to an error condition.
        /// </summary>
        event TriggerUIErrorEventHandler UIError;

        /// <summary>
        /// Instructs the parent host container to toggle TriggerEditor visibility.
        /// </summary>
        event ToggleEditorVisibilityHandler ToggleEditorVisibility;

        /// <summary>
        /// Gets a reference to the Trigger's TriggerEditor.
        /// It may be null during a constructing phase, but will always be non-null after UILoading and on.
        /// Therefore, if a TriggerEditPane will be created before-hand, and the ITriggerEditor is required, subscribe to the TriggerUILibrary events.
        /// Otherwise, during TriggerUILibrary events, the ITriggerEditor will be created and available.
        /// </summary>
        ITriggerEditor TriggerEditor { get; }

        /// <summary>
        /// The library the pane belongs to. The TriggerEditor summary points to this library's
        /// events for knowing when the editor exists.
        /// </summary>
        TriggerUILibrary UILibrary { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="Trigger"/> bound to this <see cref="ITriggerEditPane"/>.
        /// </summary>
        Trigger Trigger { get; set; }

        /// <summary>
        /// Gets or sets a flag which determines if the header is visible.
        /// </summary>
        bool ShowHeader { get; set; }

        /// <summary>
        /// Gets or sets a flag which determines if the editor is visible.
        /// </summary>
        bool ShowEditor { get; set; }

        /// <summary>
        /// Returns an <see cref="IBinder"/> populated with the UI field values.
        /// </summary>
        IBinder GetBinder();

        /// <summary>
        /// Synchronizes UI fields with the given <see cref="IBinder"/>.
        /// </summary>
        /// <param name="binder">The <see cref="IBinder"/> to read data bindings from.</param>
        void LoadFrom(IBinder binder);

        /// <summary>
        /// Performs validation on the UI fields and returns the validity result.
        /// </summary>
        bool Validate();
    }
}
