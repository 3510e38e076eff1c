namespace AutoMate.Utilities.UI.Attributes {

    using System;
    using System.Reflection;

    #region EnumMarkupAttribute class...
    /// <summary>
    /// Marks up an enum member for display: the label it shows as, and whether lists leave it out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumMarkupAttribute : Attribute {

        #region Public properties...
        /// <summary>
        /// The label the member shows as; null shows its name.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// True leaves the member out of lists.
        /// </summary>
        public bool HideFromLists { get; set; }
        #endregion

        #region GetLabel(field, markup)...
        /// <summary>
        /// Gives the label of an enum member from its markup, read from the member when none is
        /// given.
        /// </summary>
        /// <param name="field">The enum member.</param>
        /// <param name="markup">The member's markup, or null.</param>
        /// <returns>The label, or null when the member has none.</returns>
        public static string GetLabel(FieldInfo field, EnumMarkupAttribute markup) {
            if (markup == null)
                markup = (EnumMarkupAttribute)Attribute.GetCustomAttribute(field, typeof(EnumMarkupAttribute), false);
            return markup != null ? markup.Label : null;
        }
        #endregion
    }
    #endregion
}
