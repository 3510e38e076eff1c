#region Using statements...
using System;
#endregion

namespace AutoMate.Triggers.UI {

    #region TriggerEditorAttribute class...
    /// <summary>
    /// Provides an attribute that defines which editor can edit a Trigger.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class TriggerEditorAttribute : Attribute {

        #region TriggerEditorAttribute(Type)...
        /// <summary>
        /// Initializes a new TriggerEditorAttribute.
        /// </summary>
        /// <param name="edits">The type of trigger to edit.</param>
        public TriggerEditorAttribute(Type edits) {
            // Null is allowed here, but LoadAssembly skips any editor whose attribute has a null
            // Edits.
            this.Edits = edits;
        }
        #endregion

        #region Public properties...
        /// <summary>
        /// The trigger type handed to LoadTriggerDefinition to find which trigger this editor
        /// serves.
        /// </summary>
        public Type Edits { get; set; }
        #endregion
    }
    #endregion
}
