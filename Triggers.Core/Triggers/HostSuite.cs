namespace AutoMate.Triggers {

    #region HostSuite enum...
    /// <summary>
    /// The suite that hosts the trigger library; BehaviorControl shows the options that fit it.
    /// </summary>
    public enum HostSuite {
        AutoMate,
        BrowserMate
    }
    #endregion
}
