using System.Runtime.InteropServices;

namespace AutoMate.Triggers.UI.WPF.Controls
{
    /// <summary>
    /// Provides a mechanism to fail validation on a WPF <see cref="UserControl"/>.
    /// For example, <see cref="TextBox"/> and <see cref="PasswordBox"/>.
    /// </summary>
    [ComVisible(false)]
    public interface IValidatingControl
    {
        /// <summary>
        /// Marks the currently hosted <see cref="UserControl"/> as failing validation.
        /// </summary>
        /// <param name="message">Validation error message to be displayed.</param>
        void FailValidation(string message);
    }
}
