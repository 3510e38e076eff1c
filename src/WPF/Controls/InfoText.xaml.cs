/*
 * Code-behind for a user control holding a single Text dependency property, defaulting to an empty
 * string and settable or bindable from XAML; beyond that the constructor only loads the control's
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace AutoMate.Triggers.UI.WPF.Controls
{
    /// <summary>
    /// Interaction logic for InfoText.xaml
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class InfoText : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// The default is string.Empty rather than null, so Text reads as empty until something
        /// assigns it.
        /// </summary>
        public static DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(InfoText), new FrameworkPropertyMetadata(string.Empty));

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public InfoText()
        {
            InitializeComponent();
        }
    }
}
