using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Threading;
using System.IO;

namespace AutoMate.Triggers.UI.WPF.Controls
{
    /// <summary>
    /// A <see cref="TextBox"/> control.
    /// </summary>
    [ComVisible(false)]
    public partial class TextBox : System.Windows.Controls.UserControl, IValidatingControl
    {
        /// <summary>
        /// Identifies the <see cref="TextChanged"/> routed event.
        /// </summary>
        public static readonly RoutedEvent TextChangedEvent = EventManager.RegisterRoutedEvent("TextChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<string>), typeof(TextBox));

        /// <summary>
        /// Identifies the <see cref="FileChanged"/> routed event.
        /// </summary>
        public static readonly RoutedEvent FileChangedEvent = EventManager.RegisterRoutedEvent("FileChanged", RoutingStrategy.Bubble,
            typeof(RoutedPropertyChangedEventHandler<string>), typeof(TextBox));

        /// <summary>
        /// Identifies the <see cref="FileBrowserButtonClicked"/> event.
        /// </summary>
        public event OnFileBrowserButtonClicked FileBrowserButtonClicked;

        /// <summary>
        /// Identifies the <see cref="FileBrowser"/> dependency property.
        /// </summary>
        [Category("File Browser"), Description("Toggles file browser mode.")]
        public static readonly DependencyProperty FileBrowserProperty = DependencyProperty.Register("FileBrowser", typeof(FileBrowserMode), typeof(TextBox), new FrameworkPropertyMetadata(FileBrowserMode.Disabled, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Identifies the <see cref="DefaultExtension"/> dependency property.
        /// </summary>
        [Category("File Browser"), Description("Default extension for the file browser window.")]
        public static readonly DependencyProperty DefaultExtensionProperty = DependencyProperty.Register("DefaultExtension", typeof(string), typeof(TextBox), new FrameworkPropertyMetadata("*.*", FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Identifies the <see cref="FileFilter"/> dependency property.
        /// </summary>
        [Category("File Browser"), Description("File filter for the file browser window.")]
        public static readonly DependencyProperty FileFilterProperty = DependencyProperty.Register("FileFilter", typeof(string), typeof(TextBox), new FrameworkPropertyMetadata(AutoMate.Resources.Triggers.R.DefaultFileFilter, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Identifies the <see cref="FileDialogTitle"/> dependency property.
        /// </summary>
        [Category("File Browser"), Description("Title for the file browser dialog.")]
        public static readonly DependencyProperty FileDialogTitleProperty = DependencyProperty.Register("FileDialogTitle", typeof(string), typeof(TextBox), new FrameworkPropertyMetadata(AutoMate.Resources.Triggers.R.DefaultFileDialogTitle, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Identifies the <see cref="Text"/> dependency property.
        /// </summary>
        [Category("Common"), Description("Text to be displayed.")]
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text",
            typeof(string), typeof(TextBox), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        /// <summary>
        /// Identifies the <see cref="AcceptsReturn"/> dependency property.
        /// </summary>
        [Category("Common"), Description("Toggles whether textbox can accept multi-line input.")]
        public static readonly DependencyProperty AcceptsReturnProperty = DependencyProperty.Register("AcceptsReturn",
            typeof(bool), typeof(TextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Identifies the <see cref="AcceptsTab"/> dependency property.
        /// </summary>
        [Category("Common"), Description("Toggles whether textbox can accept tabbed input.")]
        public static readonly DependencyProperty AcceptsTabProperty = DependencyProperty.Register("AcceptsTab",
            typeof(bool), typeof(TextBox), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Identifies the <see cref="TextWrapping"/> dependency property.
        /// </summary>
        [Category("Text"), Description("Controls text wrapping mode.")]
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping",
            typeof(TextWrapping), typeof(TextBox), new FrameworkPropertyMetadata(TextWrapping.NoWrap, FrameworkPropertyMetadataOptions.None));

        /// <summary>
        /// Activates event sink when the value of a dependency property changes.
        /// </summary>
        /// <param name="obj">The dependency object.</param>
        /// <param name="args"><see cref="DependencyPropertyChangedEventArgs"/>.</param>
        private static void OnTextChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            TextBox tb = (TextBox)obj;
            // Old and new text are taken from the dependency property change, so this event fires
            // for bound and programmatic updates as well as typing.
            RoutedPropertyChangedEventArgs<string> e = new RoutedPropertyChangedEventArgs<string>((string)args.OldValue, (string)args.NewValue, TextChangedEvent);
            tb.OnTextChanged(e);
        }

        /// <summary>
        /// Instantiates a new instance of this control.
        /// </summary>
        public TextBox()
        {
            InitializeComponent();

            this.GotFocus += (s, e) =>
                {
                    if (!e.Handled)
                    {
                        this.txtBox.Focus();
                        e.Handled = true;
                    }
                };

            // Marking the button's focus as handled stops the control's GotFocus handler from
            // pulling focus back into the text box while the button is clicked.
            this.btnLaunchFs.GotFocus += (s, e) =>
                {
                    e.Handled = true;
                };

            this.txtBox.LostFocus += (s, e) =>
            {
                this.ClearValidationError();
            };

            this.txtBox.TextChanged += (s, e) =>
            {
                this.ClearValidationError();
            };

        }

        /// <summary>
        /// The <see cref="TextChanged"/> routed event is re-raised on this class, and provides specific text changed event arguments.
        /// </summary>
        /// <remarks>
        /// Currently, this class re-raises the RoutedPropertyChangedEventArgs class event.
        /// Specifically, this class raises the RoutedPropertyChangedEventArgs<string> event.
        /// </remarks>
        /// <seealso cref="RoutedPropertyChangedEventArgs{T}"/>
        /// <seealso cref="TextChangedEvent"/>
        public event RoutedPropertyChangedEventHandler<string> TextChanged
        {
            add
            {
                AddHandler(TextChangedEvent, value);
            }
            remove
            {
                RemoveHandler(TextChangedEvent, value);
            }
        }

        /// <summary>
        /// The <see cref="FileChanged"/> routed event is re-raised on this class, and provides specific file changed event arguments.
        /// </summary>
        /// <remarks>
        /// Currently, this class re-raises the RoutedPropertyChangedEventArgs class event.
        /// Specifically, this class raises the RoutedPropertyChangedEventArgs<string> event.
        /// </remarks>
        /// <seealso cref="RoutedPropertyChangedEventArgs{T}"/>
        /// <seealso cref="FileChangedEvent"/>
        public event RoutedPropertyChangedEventHandler<string> FileChanged
        {
            add
            {
                AddHandler(FileChangedEvent, value);
            }
            remove
            {
                RemoveHandler(FileChangedEvent, value);
            }
        }

        protected virtual void OnTextChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            this.RaiseEvent(args);
        }

        /// <summary>
        /// Gets or sets the text of this edit control.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the file dialog title.
        /// </summary>
        public string FileDialogTitle
        {
            get { return (string)GetValue(FileDialogTitleProperty); }
            set { SetValue(FileDialogTitleProperty, value); }
        }

        /// <summary>
        /// Passes straight through to the inner box and is not a dependency property, so it cannot
        /// be bound.
        /// </summary>
        public string SelectedText
        {
            get { return this.txtBox.SelectedText; }
            set { this.txtBox.SelectedText = value; }
        }

        /// <summary>
        /// Gets or sets the file dialog browser mode.
        /// </summary>
        public FileBrowserMode FileBrowser
        {
            get { return (FileBrowserMode)GetValue(FileBrowserProperty); }
            set { SetValue(FileBrowserProperty, value); }
        }

        /// <summary>
        /// Gets or sets the file dialog filter.
        /// </summary>
        public string FileFilter
        {
            get { return (string)GetValue(FileFilterProperty); }
            set { SetValue(FileFilterProperty, value); }
        }

        /// <summary>
        /// Gets or sets the file dialog default extension.
        /// </summary>
        public string DefaultExtension
        {
            get { return (string)GetValue(DefaultExtensionProperty); }
            set { SetValue(DefaultExtensionProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether multi-lines can be entered into the TextBox.
        /// </summary>
        public bool AcceptsReturn
        {
            get { return (bool)GetValue(AcceptsReturnProperty); }
            set { SetValue(AcceptsReturnProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether tabs can be entered into the TextBox.
        /// </summary>
        public bool AcceptsTab
        {
            get { return (bool)GetValue(AcceptsTabProperty); }
            set { SetValue(AcceptsTabProperty, value); }
        }

        /// <summary>
        /// Gets or sets text wrapping mode.
        /// </summary>
        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public int CaretIndex
        {
            get { return this.txtBox.CaretIndex; }
            set { this.txtBox.CaretIndex = value; }
        }

        private void btnLaunchFs_Click(object sender, RoutedEventArgs e)
        {
            // A subscriber can replace the built-in dialogs by setting Handled. With no
            // subscriber, the dialog set by FileBrowser opens.
            if (FileBrowserButtonClicked != null)
            {
                FileBrowserButtonClickedEventArgs fbcArgs = new FileBrowserButtonClickedEventArgs { Handled = false };
                FileBrowserButtonClicked(this, fbcArgs);
                if (fbcArgs.Handled) { return; }
            }

            string textVal = this.txtBox.Text;
            string resultPath = null;
            string initDir = null;
            try
            {
                // A leading quote means a quoted path. Only the part up to the closing quote is
                // used, so "C:\a b\x.exe" -arg becomes C:\a b\x.exe.
                if (textVal.StartsWith("\"")) { textVal = textVal.TrimStart(new char[] { '"' }); if (textVal.IndexOf('"') > -1) textVal = textVal.Substring(0, textVal.IndexOf('"')); }
                // The initial directory is worked out only for file modes. An empty or invalid
                // path throws and leaves initDir null.
                if (this.FileBrowser == FileBrowserMode.FileOpen || this.FileBrowser == FileBrowserMode.FileSaveAs)
                {
                    FileInfo fi = new FileInfo(textVal);
                    initDir = fi.Directory.ToString();
                }
            }
            catch { initDir = null; }
            if (this.FileBrowser == FileBrowserMode.FileOpen)
            {
                Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog() { Title = this.FileDialogTitle, FileName = textVal, DefaultExt = this.DefaultExtension, Filter = this.FileFilter, InitialDirectory = initDir };
                // If the dialog rejects the given file name or directory, it is opened again
                // without them. If that also fails, an error box is shown.
                try { if (ofd.ShowDialog() == true) resultPath = ofd.FileName; }
                catch
                {
                    ofd = new Microsoft.Win32.OpenFileDialog() { Title = this.FileDialogTitle, DefaultExt = this.DefaultExtension, Filter = this.FileFilter }; try { if (ofd.ShowDialog() == true) resultPath = ofd.FileName; }
                    catch { System.Windows.MessageBox.Show(AutoMate.Resources.Triggers.R.CommonDialogError, AutoMate.Resources.Triggers.R.Error); }
                }
            }
            else if (this.FileBrowser == FileBrowserMode.FileSaveAs)
            {
                // The existence checks are turned off so that a new file in a folder that does not
                // exist yet can be chosen.
                Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog() { Title = this.FileDialogTitle, FileName = textVal, DefaultExt = this.DefaultExtension, Filter = this.FileFilter, InitialDirectory = initDir, CheckFileExists = false, CheckPathExists = false };
                try { if (sfd.ShowDialog() == true) resultPath = sfd.FileName; }
                catch { sfd = new Microsoft.Win32.SaveFileDialog() { Title = this.FileDialogTitle, DefaultExt = this.DefaultExtension, Filter = this.FileFilter, CheckFileExists = false, CheckPathExists = false }; try { if (sfd.ShowDialog() == true) resultPath = sfd.FileName; } catch { System.Windows.MessageBox.Show(AutoMate.Resources.Triggers.R.CommonDialogError, AutoMate.Resources.Triggers.R.Error); } }
            }
            else if (this.FileBrowser == FileBrowserMode.Folder)
            {
                // Folder mode uses the Windows Forms dialog and passes the raw text as the
                // starting path.
                FolderBrowserDialog fbd = new FolderBrowserDialog() { SelectedPath = textVal };
                try { if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK) resultPath = fbd.SelectedPath; }
                catch { fbd = new FolderBrowserDialog(); try { if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK) resultPath = fbd.SelectedPath; } catch { System.Windows.MessageBox.Show(AutoMate.Resources.Triggers.R.CommonDialogError, AutoMate.Resources.Triggers.R.Error); } }
            }

            // A cancelled dialog leaves resultPath null, so the text stays as it was and no event
            // is raised.
            if (resultPath != null)
            {
                // The arguments are built before the text is replaced, so OldValue holds the
                // previous text. Setting the text also raises TextChanged through the binding,
                // before FileChanged.
                RoutedPropertyChangedEventArgs<string> args = new RoutedPropertyChangedEventArgs<string>(txtBox.Text, resultPath, FileChangedEvent);
                this.txtBox.Text = resultPath;
                this.RaiseEvent(args);
            }
        }

        public void SelectAll()
        {
            this.txtBox.SelectAll();
        }

        private void ClearValidationError()
        {
            this.bdValidationBorder.Style = (Style)this.FindResource("BorderPassedValidation");
            this.ttErrorMessage.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Counts FailValidation calls, so only the latest call's timer hides the tooltip.
        /// </summary>
        private int failValidationCount;

        /// <summary>
        /// Works the same as in PasswordBox. The tooltip hides after about four seconds, and the
        /// border resets on focus loss or a text change.
        /// </summary>
        public void FailValidation(string message)
        {
            this.bdValidationBorder.Style = (Style)this.FindResource("BorderFailedValidation");
            int call = ++this.failValidationCount;

            // The delay runs off the UI thread, and the hide is sent back through the dispatcher.
            // Only the latest call's hide takes effect.
            Thread errorThread = new Thread(() =>
                {
                    Thread.Sleep(TimeSpan.FromSeconds(4.0));

                    try
                    {
                        this.Dispatcher.BeginInvoke((Action)(() =>
                            {
                                if (call == this.failValidationCount)
                                    this.ttErrorMessage.Visibility = System.Windows.Visibility.Collapsed;
                            }));
                    }
                    catch
                    {
                        //Could not invoke, probably Disposed
                    }
                });

            errorThread.Start();


            this.ttErrorMessage.PlacementTarget = this.txtBox;
            this.ttErrorMessage.Content = message;
            this.ttErrorMessage.Visibility = System.Windows.Visibility.Visible;
            this.ttErrorMessage.IsOpen = true;
            this.Focus();
        }

        private void txtBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
        }
    }
}
