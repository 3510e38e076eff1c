/*
 * Wraps an inner combo box, cmbBox, in a user control that re-exposes its common properties as
 * dependency properties, forwards its selection and drop-down events as bubbling routed events,
 * and shows validation failures. Selection changes flow from the SelectedItem property callback
 * into the SelectionChanged routed event, and a drop-down opening flows from cmbBox's handler into
 * DropDownOpened. FailValidation marks the border as failed and opens a tooltip that a background
 * timer hides after four seconds. Losing focus or changing the inner selection restores the passed
 * style and hides the tooltip, and focus given to the wrapper is passed on to cmbBox.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace AutoMate.Triggers.UI.WPF.Controls
{
    /// <summary>
    /// Interaction logic for ComboBox.xaml
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class ComboBox : System.Windows.Controls.UserControl, IValidatingControl
    {
        /// <summary>
        /// Bubble routing lets ancestors handle selection changes from any of these controls inside
        /// them; handlers receive the old and new SelectedItem.
        /// </summary>
        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(ComboBox));

        public static readonly RoutedEvent DropDownOpenedEvent = EventManager.RegisterRoutedEvent("DropDownOpened", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ComboBox));

        /// <summary>
        /// Defaults to true. SelectAll checks this flag, while the keyboard-focus handler further
        /// down reads cmbBox.IsEditable instead.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
           DependencyProperty.Register("IsEditable", typeof(bool), typeof(ComboBox), new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Binds two-way by default, so a binding on Text pushes edits back to its source without
        /// Mode=TwoWay being written.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
         DependencyProperty.Register("Text",
             typeof(string),
             typeof(ComboBox),
             new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
             );

        public static readonly DependencyProperty SelectedValuePathProperty =
           DependencyProperty.Register("SelectedValuePath",
               typeof(string),
               typeof(ComboBox),
               new FrameworkPropertyMetadata((PropertyChangedCallback)null)
               );

        public static readonly DependencyProperty DisplayMemberPathProperty =
          DependencyProperty.Register("DisplayMemberPath",
              typeof(string),
              typeof(ComboBox),
              new FrameworkPropertyMetadata((PropertyChangedCallback)null)
              );

        public static readonly DependencyProperty ItemsSourceProperty =
         DependencyProperty.Register("ItemsSource",
             typeof(IEnumerable),
             typeof(ComboBox),
             new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender)
             );

        /// <summary>
        /// Only SelectedItem has a change callback, so only its changes raise SelectionChanged;
        /// changes to SelectedValue or SelectedIndex raise nothing here.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem",
                typeof(object),
                typeof(ComboBox),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.None, new PropertyChangedCallback(OnSelectionChanged))
                );

        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register("SelectedValue",
                typeof(object),
                typeof(ComboBox),
                new FrameworkPropertyMetadata((PropertyChangedCallback)null)
                );

        /// <summary>
        /// Defaults to -1, the usual WPF value for no selection.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex",
                typeof(int),
                typeof(ComboBox),
                new FrameworkPropertyMetadata(-1)
                );
        
        /// <summary>
        /// Static because dependency property callbacks are static; it casts the sender back to the
        /// instance and wraps the old and new values in routed event args for the virtual instance
        /// method to raise.
        /// </summary>
        private static void OnSelectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            var control = (ComboBox)obj;
            var newEventArgs = new RoutedPropertyChangedEventArgs<object>(args.OldValue, args.NewValue, SelectionChangedEvent);
            control.OnSelectionChanged(newEventArgs);
        }

        public ComboBox()
        {
            InitializeComponent();

            // When focus lands on this wrapper itself, it is moved to cmbBox so typing goes into
            // the inner control. The event is marked handled on its first visit, so handlers later
            // on the route see it as handled and skip this block.
            this.GotFocus += (s, e) =>
            {
                if (!e.Handled)
                {
                    if (e.OriginalSource is Controls.ComboBox) cmbBox.Focus();
                    e.Handled = true;
                }
            };

            // Either leaving the inner box or picking an item clears a validation error that is
            // showing.
            cmbBox.LostFocus += (s, e) => { this.ClearValidationError(); };
            cmbBox.SelectionChanged += (s, e) => { this.ClearValidationError(); };
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string SelectedValuePath
        {
            get { return (string)GetValue(SelectedValuePathProperty); }
            set { SetValue(SelectedValuePathProperty, value); }
        }

        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedValue
        {
            get { return GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Reaches the editable text box inside cmbBox's template by its part name, so the template
        /// has to be applied before this is used.
        /// </summary>
        public string SelectedText
        {
            get { return ((System.Windows.Controls.TextBox)cmbBox.Template.FindName("PART_EditableTextBox", cmbBox)).SelectedText; }
            set { ((System.Windows.Controls.TextBox)cmbBox.Template.FindName("PART_EditableTextBox", cmbBox)).SelectedText = value; }
        }

        /// <summary>
        /// Does nothing when IsEditable is false.
        /// </summary>
        public void SelectAll()
        {
            if (IsEditable) ((System.Windows.Controls.TextBox)cmbBox.Template.FindName("PART_EditableTextBox", cmbBox)).SelectAll();
        }

        public event RoutedEventHandler DropDownOpened
        {
            add { AddHandler(DropDownOpenedEvent, value); }
            remove { RemoveHandler(DropDownOpenedEvent, value); }
        }

        public event RoutedPropertyChangedEventHandler<object> SelectionChanged
        {
            add { AddHandler(SelectionChangedEvent, value); }
            remove { RemoveHandler(SelectionChangedEvent, value); }
        }

        /// <summary>
        /// Virtual so a subclass can act on or withhold the event before it is raised.
        /// </summary>
        protected virtual void OnSelectionChanged(RoutedPropertyChangedEventArgs<object> args) => RaiseEvent(args);

        /// <summary>
        /// Swaps in the BorderPassedValidation style; FindResource searches from this control
        /// upward through the resource dictionaries.
        /// </summary>
        private void ClearValidationError()
        {
            bdValidationBorder.Style = (Style)this.FindResource("BorderPassedValidation");
            ttErrorMessage.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Counts FailValidation calls, so only the latest call's timer hides the tooltip.
        /// </summary>
        private int failValidationCount;

        /// <summary>
        /// The failed border stays until ClearValidationError runs on focus loss or selection
        /// change; the timer below only hides the tooltip.
        /// </summary>
        public void FailValidation(string message)
        {
            this.Focus();
            bdValidationBorder.Style = (Style)this.FindResource("BorderFailedValidation");
            // Example: two failures 2 seconds apart get call numbers 1 and 2; when the first timer
            // fires at 4 seconds failValidationCount is already 2, so only the second timer, at 6
            // seconds, hides the tooltip.
            int call = ++failValidationCount;

            // The delay runs on its own thread and touches the tooltip only through the
            // Dispatcher, because WPF elements may only be changed on the thread that owns them.
            // Each call starts a new thread, but only the latest call's hide takes effect.
            Thread errorThread = new Thread(() =>
            {
                Thread.Sleep(TimeSpan.FromSeconds(4));
                // Any exception from queuing the hide on the dispatcher is caught and dropped, so
                // the background thread ends without surfacing an error.
                try { this.Dispatcher.BeginInvoke((Action)(() => { if (call == failValidationCount) ttErrorMessage.Visibility = Visibility.Collapsed; }), null); } catch { }
            });

            errorThread.Start();

            // The tooltip is anchored to cmbBox and opened directly through IsOpen rather than
            // waiting for the mouse to hover.
            ttErrorMessage.PlacementTarget = cmbBox;
            ttErrorMessage.Content = message;
            ttErrorMessage.Visibility = Visibility.Visible;
            ttErrorMessage.IsOpen = true;
        }

        /// <summary>
        /// Re-raises the inner drop-down opening as this control's bubbling DropDownOpened routed
        /// event.
        /// </summary>
        private void cmbBox_DropDownOpened(object sender, EventArgs e)
        {
            var args = new RoutedEventArgs(DropDownOpenedEvent);
            RaiseEvent(args);
        }

        /// <summary>
        /// Selecting all text when keyboard focus arrives lets the user replace the whole value by
        /// typing; if no PART_EditableTextBox is found, the pattern match fails and nothing
        /// happens.
        /// </summary>
        private void cmbBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (cmbBox.IsEditable)
            {
                if (cmbBox.Template.FindName("PART_EditableTextBox", cmbBox) is System.Windows.Controls.TextBox tx)
                    tx.SelectAll();
            }
        }
    }
}
