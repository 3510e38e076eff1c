/*
 * Handler signature for events that pass a sender and TriggerChangingEventArgs.
 */
namespace AutoMate.Triggers.UI
{
    public delegate void TriggerChangingEventHandler(object sender, TriggerChangingEventArgs args);
}
