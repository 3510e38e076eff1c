#region Using statements...
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using AutoMate.Triggers;
using AutoMate.Triggers.UI;
using System;
#endregion

namespace AutoMate.Triggers.UI.WPF {

    //	TriggerEditPane.cs
    //	Provides the implementation of the edit pane that hosts a trigger editor, and we simply load the 
    //	editor into the ContentControl when needed.
    //
    public partial class TriggerEditPane : UserControl, ITriggerEditPane {

        /// <summary>
        /// The binding object is created before Loaded fires, which sets it as the DataContext.
        /// </summary>
        public TriggerEditPane() {
            this.InitializeComponent();

            this.UIBinding = new TriggerBinding();
            this.TriggerEditor = null;
        }

        private TriggerBinding UIBinding { get; set; }

        /// <summary>
        /// The editor must be a WPF TriggerEditor. Its error and visibility events are forwarded
        /// through this pane's own events.
        /// </summary>
        internal void AttachEditor(ITriggerEditor editor) {
            var wpfEditor = (TriggerEditor)editor;
            this.TriggerEditor = editor;
            wpfEditor.UIError += this.TriggerEditor_UIError;
            wpfEditor.ToggleEditorVisibility += TriggerEditor_ToggleEditorVisibility;
        }

        /// <summary>
        /// Unsubscribes the same handlers that AttachEditor added, so the pane stops relaying
        /// events from that editor.
        /// </summary>
        internal void DetachEditor(ITriggerEditor editor) {
            var wpfEditor = (TriggerEditor)editor;
            wpfEditor.UIError -= this.TriggerEditor_UIError;
            wpfEditor.ToggleEditorVisibility -= this.TriggerEditor_ToggleEditorVisibility;
            this.TriggerEditor = null;
        }

        private void TriggerEditor_ToggleEditorVisibility(object sender, ToggleEditorVisibilityEventArgs args) {
            this.ToggleEditorVisibility(this, args);
        }

        private void TriggerEditor_UIError(object sender, TriggerUIErrorEventArgs args) {
            // The original sender is passed on, so listeners see the editor rather than the pane.
            this.UIError(sender, args);
        }

        #region ITriggerEditPane Implementation...

        #region ShowHeader property...
        public bool ShowHeader {
            get { return dpHeader.Visibility == System.Windows.Visibility.Visible; }
            set {
                dpHeader.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }
        #endregion
        #region ShowEditor property...
        public bool ShowEditor {
            get { return this.svContent.Visibility == System.Windows.Visibility.Visible; }
            set {
                svContent.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }
        }
        #endregion


        public ITriggerEditor TriggerEditor { get; private set; }
        public AutoMate.Triggers.Trigger Trigger { get; set; }
        public TriggerUILibrary UILibrary { get; set; }


        public event TriggerUIErrorEventHandler UIError = (a, e) => { };
        public event ToggleEditorVisibilityHandler ToggleEditorVisibility = (a, e) => { };


        #region Validate()...
        /// <summary>
        /// Notifies the editor that it needs to validate itself.
        /// </summary>
        /// <returns>True if the editor has validated successfully and can be saved, false otherwise.</returns>
        public bool Validate() {
            if (this.TriggerEditor != null) {
                var wpfEditor = (TriggerEditor)this.TriggerEditor;
                return wpfEditor.RaiseTriggerValidatingEvent(this.UILibrary);
            }
            return false;
        }
        #endregion
        #region GetBinder()...
        /// <summary>
        /// Gets the binder object from the editor.
        /// </summary>
        /// <returns>The binder object from the editor.</returns>
        public IBinder GetBinder() {
            IBinder binder = null;
            if (this.TriggerEditor != null) {
                // UILibrary must already be set whenever an editor is attached; CreateEditPane does
                // this. The binder is returned even when validation fails, in which case it keeps
                // the values it was created with.
                binder = this.UILibrary.CreateBinder(this.Trigger);

                var wpfEditor = (TriggerEditor)this.TriggerEditor;
                if (wpfEditor.RaiseTriggerValidatingEvent(this.UILibrary))
                    wpfEditor.RaiseTriggerChangingEvent(binder, this.UILibrary);
            }
            return binder;
        }
        #endregion
        #region LoadFrom(binder)...
        /// <summary>
        /// Loads editor content from the provided binder object.
        /// </summary>
        /// <param name="binder">The binder object to load.</param>
        public void LoadFrom(IBinder binder) {
            if (this.TriggerEditor != null) {
                var wpfEditor = (TriggerEditor)this.TriggerEditor;
                // The editor clones this binder, so later changes to the caller's instance do not
                // reach the editor.
                wpfEditor.RaiseTriggerChangedEvent(binder, this.UILibrary);
            }
        }
        #endregion

        #endregion

        #region UserControl_Loaded...
        private void UserControl_Loaded(object sender, System.EventArgs e) {
            if (this.Trigger != null) {
                UIBinding.Title = this.Trigger.Title;
                UIBinding.Description = this.Trigger.Description;
                UIBinding.VectorDrawingBrush = this.Trigger.VectorDrawingBrush;
            }

            // The editor goes into the ContentControl only on load, so an editor attached after
            // Loaded is not shown until the pane loads again.
            if (this.TriggerEditor != null)
                this.ccEditor.Content = this.TriggerEditor;

            // The DataContext is set last so the header bindings see the values filled in above.
            // The editor keeps its own DataContext, which is its binder.
            this.DataContext = this.UIBinding;
        }
        #endregion

        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if (this.Trigger != null) {
                try {
                    // Any failure while opening help is swallowed, so clicking the icon never
                    // raises an error.
                    this.UILibrary.LaunchHelp(this.Trigger.HelpTopic);
                } catch {
                    // some code/dlls missing... ignore!
                }
            }
        }
    }
}
