namespace AutoMate.Triggers {

    using System;

    using AutoMate.Utilities.v11;

    #region Trigger class...
    /// <summary>
    /// The definition of one kind of trigger. The host or an editor assembly subclasses it, and
    /// TriggerLibrary keeps one instance of each subclass.
    /// </summary>
    public abstract class Trigger {

        #region Public properties...
        /// <summary>
        /// The type of the construct that this trigger edits, which is also its binder type.
        /// </summary>
        public abstract Type ConstructType { get; }

        /// <summary>
        /// The title shown in the edit pane's header.
        /// </summary>
        public string Title { get; protected set; }

        /// <summary>
        /// The description shown under the title.
        /// </summary>
        public string Description { get; protected set; }

        /// <summary>
        /// XAML markup of the Brush that draws the header icon.
        /// </summary>
        public string VectorDrawingBrush { get; protected set; }

        /// <summary>
        /// The help topic opened when the header icon is clicked.
        /// </summary>
        public HelpTopics HelpTopic { get; protected set; }
        #endregion
    }
    #endregion
}
