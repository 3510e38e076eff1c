/*
 * Code-behind for a user control that, once loaded, walks up the visual tree to the nearest
 * TriggerEditPane and shows either the spTrigger or the spCondition panel depending on that pane's
 * UILibrary suite. It also exposes two visibility dependency properties and a HostApplication
 * property, settable from XAML with defaults of Visible and HostSuite.AutoMate; the panel choice
 * here reads none of them.
 */
using ActiproSoftware.Windows.Controls.Editors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace AutoMate.Triggers.UI.WPF.Controls
{
    /// <summary>
    /// Interaction logic for BehaviorControl.xaml
    /// </summary>
    public partial class BehaviorControl : System.Windows.Controls.UserControl
    {
        public static readonly DependencyProperty TriggerOnStartupVisibilityProperty = DependencyProperty.Register("TriggerOnStartupVisibility", typeof(Visibility), typeof(BehaviorControl), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.None));
        public Visibility TriggerOnStartupVisibility
        {
            get => (Visibility)GetValue(TriggerOnStartupVisibilityProperty);
            set => SetValue(TriggerOnStartupVisibilityProperty, value);
        }

        public static readonly DependencyProperty TriggerEveryNthVisibilityProperty = DependencyProperty.Register("TriggerEveryNthVisibility", typeof(Visibility), typeof(BehaviorControl), new FrameworkPropertyMetadata(Visibility.Visible, FrameworkPropertyMetadataOptions.None));
        public Visibility TriggerEveryNthVisibility
        {
            get => (Visibility)GetValue(TriggerEveryNthVisibilityProperty);
            set => SetValue(TriggerEveryNthVisibilityProperty, value);
        }

        /// <summary>
        /// Registered under the name "HostApplication" so the registered name matches the CLR
        /// wrapper below, even though the field itself is called HostSuiteProperty.
        /// </summary>
        public static readonly DependencyProperty HostSuiteProperty = DependencyProperty.Register("HostApplication", typeof(HostSuite), typeof(BehaviorControl), new FrameworkPropertyMetadata(HostSuite.AutoMate, FrameworkPropertyMetadataOptions.None));
        public HostSuite HostApplication
        {
            get => (HostSuite)GetValue(HostSuiteProperty);
            set => SetValue(HostSuiteProperty, value);
        }

        public BehaviorControl()
        {
            InitializeComponent();
            this.Loaded += BehaviorControl_Loaded;
            
        }

        /// <summary>
        /// Runs on Loaded rather than in the constructor because the visual parent chain is only
        /// there once the control sits in the tree. If no TriggerEditPane ancestor is found, or its
        /// UILibrary is null, both panels keep the visibility their XAML gives them.
        /// </summary>
        private void BehaviorControl_Loaded(object sender, RoutedEventArgs e)
        {
            TriggerEditPane parentPane = null;
            var parent = System.Windows.Media.VisualTreeHelper.GetParent(this);
            while (parent != null)
            {
                if (parent is TriggerEditPane)
                {
                    parentPane = (TriggerEditPane)parent;
                    break;
                }
                parent = System.Windows.Media.VisualTreeHelper.GetParent(parent);
            }

            if (parentPane != null && parentPane.UILibrary != null)
            {
                // Each panel is set on its own, so a suite that is neither AutoMate nor
                // BrowserMate collapses both panels.
                spTrigger.Visibility = parentPane.UILibrary.Suite == HostSuite.AutoMate ? Visibility.Visible : Visibility.Collapsed;
                spCondition.Visibility = parentPane.UILibrary.Suite == HostSuite.BrowserMate ? Visibility.Visible : Visibility.Collapsed;
            }
        }
    }
}
