/*
 * Wraps an inner password box and reports its edits as a bubbling PasswordChanged routed event
 * that carries the old and new values. Each edit in the inner box is copied into a private
 * dependency property, and that property's change callback raises the event. Focus that lands on
 * the control is passed on to the inner box. FailValidation shows a failed border style and an
 * error tooltip, which hide again on the next edit, on loss of focus, or four seconds after the
 * latest failure.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.InteropServices;
using System.Threading;

namespace AutoMate.Triggers.UI.WPF.Controls
{
    [ComVisible(false)]
    public partial class PasswordBox : UserControl, IValidatingControl
    {
        /// <summary>
        /// Bubbles, so parent elements can handle PasswordChanged from any nested PasswordBox.
        /// </summary>
        public static readonly RoutedEvent PasswordChangedEvent =
        EventManager.RegisterRoutedEvent("PasswordChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<string>), typeof(PasswordBox));

        /// <summary>
        /// Holds the password last seen in the inner box; its change raises PasswordChanged.
        /// </summary>
        private static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(PasswordBox), new FrameworkPropertyMetadata(string.Empty, OnPasswordChanged));

        /// <summary>
        /// PasswordProperty registers this callback. The inner box's PasswordChanged sets that
        /// property, so typing and setting Password both come through here.
        /// </summary>
        private static void OnPasswordChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            PasswordBox passwordBox = (PasswordBox)obj;
            // The first change has an old value of string.Empty, the property's default.
            RoutedPropertyChangedEventArgs<string> e = new RoutedPropertyChangedEventArgs<string>((string)args.OldValue, (string)args.NewValue, PasswordChangedEvent);
            passwordBox.OnPasswordChanged(e);
        }

        public PasswordBox()
        {
            InitializeComponent();

            // Focus on the user control itself is forwarded so that typing reaches the inner box;
            // events that are already marked handled are left alone.
            this.GotFocus += (s, e) =>
                {
                    if (!e.Handled)
                    {
                        this.pwBox.Focus();
                        e.Handled = true;
                    }
                };

            pwBox.LostFocus += (s, e) =>
            {
                this.ClearValidationError();
            };

            // The dependency property only calls its callback when the value really changes, so
            // setting the same password twice raises PasswordChanged once.
            pwBox.PasswordChanged += (s, e) =>
            {
                this.SetValue(PasswordProperty, pwBox.Password);
                this.ClearValidationError();
            };
        }

        /// <summary>
        /// Reads and writes the inner box directly; setting "abc" on an empty box fires
        /// pwBox.PasswordChanged, which stores "abc" and raises the event with "" as the old value
        /// and "abc" as the new one.
        /// </summary>
        public string Password
        {
            get
            {
                return pwBox.Password;
            }
            set
            {
                pwBox.Password = value;
            }
        }

        public event RoutedPropertyChangedEventHandler<string> PasswordChanged
        {
            add
            {
                AddHandler(PasswordChangedEvent, value);
            }
            remove
            {
                RemoveHandler(PasswordChangedEvent, value);
            }
        }

        /// <summary>
        /// Derived classes can override this to act before the routed event is raised, or instead
        /// of it.
        /// </summary>
        protected virtual void OnPasswordChanged(RoutedPropertyChangedEventArgs<string> args)
        {
            this.RaiseEvent(args);
        }

        private void ClearValidationError()
        {
            // Both border styles are looked up by key in the control's resources.
            this.bdValidationBorder.Style = (Style)this.FindResource("BorderPassedValidation");
            this.ttErrorMessage.Visibility = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Counts FailValidation calls, so only the latest call's timer hides the tooltip.
        /// </summary>
        private int failValidationCount;

        public void FailValidation(string message)
        {
            this.bdValidationBorder.Style = (Style)this.FindResource("BorderFailedValidation");
            // Each call takes a number; with calls at 0 s and 2 s numbered 1 and 2, the hide at 4
            // s fails its check against 2 and the hide at 6 s succeeds.
            int call = ++this.failValidationCount;

            // A separate thread sleeps, so the UI thread is not blocked during the delay. Each
            // call starts its own thread, but only the latest call's hide takes effect.
            Thread errorThread = new Thread(() =>
                {
                    Thread.Sleep(TimeSpan.FromSeconds(4.0));

                    try
                    {
                        // The tooltip belongs to the UI thread, so the hide is queued through the
                        // dispatcher.
                        this.Dispatcher.BeginInvoke((Action)(() => 
                            {
                                if (call == this.failValidationCount)
                                    this.ttErrorMessage.Visibility = System.Windows.Visibility.Collapsed;
                            }));
                    }
                    catch
                    {
                        //Probably disposed
                    }
                });

            errorThread.Start();


            this.ttErrorMessage.PlacementTarget = this.pwBox;
            this.ttErrorMessage.Content = message;
            this.ttErrorMessage.Visibility = System.Windows.Visibility.Visible;
            this.ttErrorMessage.IsOpen = true;
            // The constructor's GotFocus handler forwards this focus into the inner box.
            this.Focus();
        }

        /// <summary>
        /// Selecting everything on keyboard focus lets new typing replace the whole password.
        /// </summary>
        private void pwBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            pwBox.SelectAll();
        }
    }
}
