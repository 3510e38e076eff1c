/*
 * Handler signature for the ToggleEditorVisibility event that ITriggerEditPane exposes to its
 * host.
 */
namespace AutoMate.Triggers.UI
{
    public delegate void ToggleEditorVisibilityHandler(object sender, ToggleEditorVisibilityEventArgs args);
}
