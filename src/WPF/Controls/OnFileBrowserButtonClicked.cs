/*
 * Handler signature for TextBox.FileBrowserButtonClicked; a handler that sets Handled stops the
 * built-in dialog.
 */
namespace AutoMate.Triggers.UI.WPF.Controls
{
    public delegate void OnFileBrowserButtonClicked(object sender, FileBrowserButtonClickedEventArgs args);
}
