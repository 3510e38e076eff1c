// Stand-in for the Int32EditBox of Actipro's WPF Editors, which no package registry here serves.
// It is a plain WPF TextBox with the one member that BehaviorControl.xaml sets, Minimum.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/editors", "ActiproSoftware.Windows.Controls.Editors")]

namespace ActiproSoftware.Windows.Controls.Editors {

    #region Int32EditBox class...
    /// <summary>
    /// A text box for a whole number, with the smallest value it accepts.
    /// </summary>
    public class Int32EditBox : System.Windows.Controls.TextBox {

        /// <summary>
        /// The smallest value the box accepts.
        /// </summary>
        public int Minimum { get; set; }
    }
    #endregion
}
