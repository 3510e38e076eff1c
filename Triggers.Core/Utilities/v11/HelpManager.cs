namespace AutoMate.Utilities.v11 {

    using System;
    using System.Diagnostics;
    using System.IO;

    #region HelpManager class...
    /// <summary>
    /// Opens help topics through the shell.
    /// </summary>
    public static class HelpManager {

        static HelpManager() {
            HelpLocation = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Help");
        }

        #region HelpLocation property...
        /// <summary>
        /// The folder or address that holds the help pages, one page a topic; the host may set
        /// it. Defaults to the Help folder beside the program.
        /// </summary>
        public static string HelpLocation { get; set; }
        #endregion

        #region OpenTopic(topic)...
        /// <summary>
        /// Opens the help page of the topic with the program that the shell has for it.
        /// </summary>
        /// <param name="topic">The topic to open.</param>
        public static void OpenTopic(HelpTopics topic) {
            string page = HelpLocation.TrimEnd('/', '\\') + "/" + topic + ".htm";
            Process.Start(new ProcessStartInfo(page) { UseShellExecute = true });
        }
        #endregion
    }
    #endregion
}
