/*
 * Handler signature for the UIError events on ITriggerEditPane and ITriggerEditor.
 */
namespace AutoMate.Triggers.UI
{
    public delegate void TriggerUIErrorEventHandler(object sender, TriggerUIErrorEventArgs args);
}
