namespace AutoMate.Triggers.UI.WPF.Controls
{
    /// <summary>
    /// <see cref="TextBox"/> file browser interaction mode.
    /// </summary>
    public enum FileBrowserMode
    {
        /// <summary>
        /// The default. Hides the "..." button through the style trigger in the XAML.
        /// </summary>
        Disabled,
        FileOpen,
        FileSaveAs,
        Folder
    }
}
