/*
 * Handler signature for events that pass a sender and TriggerChangedEventArgs.
 */
namespace AutoMate.Triggers.UI
{
    public delegate void TriggerChangedEventHandler(object sender, TriggerChangedEventArgs args);
}
