namespace AutoMate.Utilities.v11 {

    #region HelpTopics enum...
    /// <summary>
    /// The topics of the help that HelpManager opens.
    /// </summary>
    public enum HelpTopics {
    }
    #endregion
}
