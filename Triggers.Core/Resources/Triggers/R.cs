namespace AutoMate.Resources.Triggers {

    #region R class...
    /// <summary>
    /// The strings that the trigger controls show.
    /// </summary>
    public static class R {

        /// <summary>
        /// The file dialogs' filter when none is set: all files.
        /// </summary>
        public static string DefaultFileFilter {
            get { return "All files (*.*)|*.*"; }
        }

        /// <summary>
        /// The file dialogs' title when none is set.
        /// </summary>
        public static string DefaultFileDialogTitle {
            get { return "Select a file"; }
        }

        /// <summary>
        /// Shown when a file or folder dialog could not be opened.
        /// </summary>
        public static string CommonDialogError {
            get { return "The dialog could not be opened."; }
        }

        /// <summary>
        /// The caption of an error message box.
        /// </summary>
        public static string Error {
            get { return "Error"; }
        }
    }
    #endregion
}
