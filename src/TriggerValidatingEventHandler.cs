/*
 * Handler signature for events that pass a sender and TriggerValidatingEventArgs.
 */
namespace AutoMate.Triggers.UI
{
    public delegate void TriggerValidatingEventHandler(object sender, TriggerValidatingEventArgs args);
}
