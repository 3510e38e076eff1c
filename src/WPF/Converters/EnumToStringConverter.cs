/*
 * Converts enum values to display labels and back for WPF bindings, and lists the value/label
 * pairs through Items. InitializeDisplayNames builds two dictionaries from the public static
 * fields of Type. It uses the EnumMarkupAttribute label when one is present and the value's name
 * otherwise, and leaves out fields marked HideFromLists. Type must be set before the first
 * conversion or the first read of Items.
 */
namespace AutoMate.Triggers.UI.WPF.Converters {
    using System;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Markup;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Collections.Generic;

    using Utilities.UI.Attributes;

    public class EnumToStringConverter : IValueConverter {

        private IDictionary mDisplayValues;
        private IDictionary mReverseValues;

        #region EnumToStringConverter...
        public EnumToStringConverter() {
        }
        public EnumToStringConverter(Type type) {
            this.Type = type;
        }
        #endregion

        #region Type property...
        public Type Type { get; set; }
        #endregion
        #region Items property...
        /// <summary>
        /// Rebuilds both dictionaries on each read before copying the display map into pairs.
        /// </summary>
        public ReadOnlyCollection<KeyValuePair<object, string>> Items {
            get {
                this.InitializeDisplayNames();

                var list = new List<KeyValuePair<object, string>>();
                foreach (DictionaryEntry de in mDisplayValues)
                    list.Add(new KeyValuePair<object, string>(de.Key, (string)de.Value));

                return list.AsReadOnly();
            }
        }
        #endregion

        #region Convert(value, targetType, parameter, culture)...
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (mDisplayValues == null)
                this.InitializeDisplayNames();
            // Indexing the generic dictionary through IDictionary returns null for a value that is
            // not in the map, such as a hidden member, rather than throwing; a null value throws.
            return mDisplayValues[value];
        }
        #endregion
        #region ConvertBack(value, targetType, parameter, culture)...
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
            if (mReverseValues == null)
                this.InitializeDisplayNames();
            // Maps a label back to its enum value in the same way; an unknown label gives null.
            return mReverseValues[value];
        }
        #endregion

        #region InitializeDisplayNames()...
        private void InitializeDisplayNames() {
            // The dictionaries are typed by Type, so a boxed value of that enum finds its entry by
            // value equality: for an enum with a member Red, Convert on that member finds the
            // entry added from field Red.
            Type displayValuesType = typeof(Dictionary<,>).MakeGenericType(new Type[] { Type, typeof(string) });
            mDisplayValues = (IDictionary)Activator.CreateInstance(displayValuesType);

            mReverseValues = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(new Type[] { typeof(string), Type }));

            FieldInfo[] fields = Type.GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (var field in fields) {
                var markups = (EnumMarkupAttribute[])field.GetCustomAttributes(typeof(EnumMarkupAttribute), false);
                EnumMarkupAttribute markup = null;
                if (markups != null && markups.Length != 0)
                    markup = markups[0];

                // if we've marked this display to be hidden from lists, just skip it!
                if (markup != null && markup.HideFromLists) {
                    // Hidden members are absent from both maps, so converting one returns null.
                    continue;
                }

                //  If we've got markup info, pull it here.
                string label = markup != null ? EnumMarkupAttribute.GetLabel(field, markup) : null;

                object enumVal = field.GetValue(null);

                //  If we didn't find a label, fall back to the enum value's name.
                if (label == null)
                    label = enumVal.ToString();

                mDisplayValues.Add(enumVal, label);
                // Two members that share a label make this Add throw, because labels are the keys
                // of the reverse map.
                mReverseValues.Add(label, enumVal);
            }
        }

        #endregion
    }
}
