#region Using statements...
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

using AutoMate.Triggers;
using AutoMate.Triggers.UI;
using AutoMate.Triggers.UI.WPF.Controls;
using System.Windows.Threading;
#endregion

namespace AutoMate.Triggers.UI.WPF {
    //	TriggerEditor.cs
    //	Provides a base UserControl implementation for WPF based trigger editors.
    //
    public class TriggerEditor : UserControl, ITriggerEditor {

        //	The following is a throw-away delegate that is used by TriggerChanging, TriggerChanged, etc... 
        //	to accept them if the deriving class doesn't attach a handler.  This allows us to simply invoke a
        //	delegate rather than checking each time for null.
        /// <summary>
        /// Raised to notify the context that a construct trigger is about to be changed in the editor.
        /// </summary>
        public event TriggerChangingEventHandler TriggerChanging = (a, e) => { };

        /// <summary>
        /// Raised to notify the context that a construct trigger has been changed in the editor.
        /// </summary>
        public event TriggerChangedEventHandler TriggerChanged = (a, e) => { };

        /// <summary>
        /// Raised to notify the context that the construct needs to revalidate the UI before saving.
        /// </summary>
        public event TriggerValidatingEventHandler TriggerValidating = (a, e) => { };

        /// <summary>
        /// Raised to notify the context that a UI error has occurred within the editor.
        /// </summary>
        /// <remarks>
        /// This could occur whenever the editor or the UILibrary raises an unhandled exception.
        /// </remarks>
        public event TriggerUIErrorEventHandler UIError = (a, e) => { };

        /// <summary>
        /// Raised to notify the context that the editor window should be hidden/shown.
        /// </summary>
        /// <remarks>
        /// The editor should hide its editor window if it navigates to an in-ribbon editor for example.
        /// </remarks>
        public event ToggleEditorVisibilityHandler ToggleEditorVisibility = (a, e) => { };

        /// <summary>
        /// Holds each control that failed plain validation, so its own reset is animated when the UI is modified.
        /// </summary>
        private readonly HashSet<Control> failedValidation = new HashSet<Control>();
        /// <summary>
        /// Holds the args only while TriggerValidating runs, so Validate can hand them to a delayed
        /// rerun; outside that window it is null.
        /// </summary>
        private TriggerValidatingEventArgs mCurrentValidateArgs;


        #region RaiseUIErrorEventHandler(ex)...
        /// <summary>
        /// Raises the UIError event with the specified exception.
        /// </summary>
        /// <param name="ex">The exception that occurred in the editor.</param>
        protected void RaiseUIErrorEventHandler(Exception ex) {
            this.UIError(this, new TriggerUIErrorEventArgs() { Error = ex });
        }
        #endregion

        #region Trigger property...
        /// <summary>
        /// Gets or sets the trigger that this editor edits.
        /// </summary>
        public Trigger Trigger { get; internal set; }
        #endregion


        #region DataBinder property...
        /// <summary>
        /// The binder lives in DataContext so that XAML bindings inside the editor reach it
        /// directly. It throws if the DataContext is not an IBinder.
        /// </summary>
        protected IBinder DataBinder {
            get { return (IBinder)base.DataContext; }
            private set { base.DataContext = value; }
        }
        #endregion


        #region RequestWindowVisibilityChange(showWindow)...
        /// <summary>
        /// Requests that the containing window host hides or shows itself.
        /// </summary>
        /// <param name="showWindow">true to show the window, false to hide it.</param>
        public void RequestWindowVisibilityChange(bool showWindow) {
            this.ToggleEditorVisibility(this, new ToggleEditorVisibilityEventArgs() { ShowWindow = showWindow });
        }
        #endregion


        #region RaiseTriggerChangingEvent()...
        /// <summary>
        /// Runs after validation passes. A handler may replace ca.Binder; setting it to null skips
        /// the copy, which leaves the target binder as it was created.
        /// </summary>
        internal void RaiseTriggerChangingEvent(IBinder binder, TriggerUILibrary library) {

            //	Give the integrating app the chance to modify the binder before copying the binder into it.
            var ca = new TriggerChangingEventArgs() { Binder = this.DataBinder, Library = library, IsValidated = true };
            this.TriggerChanging(this, ca);

            //	Allow the app to modify the binder in the TriggerChanging event handler.
            //	The app will simply overwrite a new instance of the binder in the event args.
            if (ca.Binder != null)
                ca.Binder.CopyTo(binder);
        }
        #endregion

        #region RaiseTriggerChangedEvent(binder, library)...
        /// <summary>
        /// Requires the binder to implement ICloneable; otherwise the cast throws. The editor works
        /// on its own clone, so edits do not reach the caller's binder until
        /// RaiseTriggerChangingEvent copies them back.
        /// </summary>
        internal void RaiseTriggerChangedEvent(IBinder binder, TriggerUILibrary library) {

            //	The following ensures that we have a copy of the UI's binder so validation can be performed
            //	in the editor without overply impacting the overall application... note that this only occurs
            //	when the editor is refreshed from the UILibrary or when the editor commits its changes.
            this.DataBinder = (IBinder)((ICloneable)binder).Clone();

            //	Give the integrating app the chance to alert the editors that the binder has changed.
            this.TriggerChanged(this, new TriggerChangedEventArgs() { Binder = this.DataBinder, Library = library });
        }
        #endregion

        #region RaiseTriggerValidatingEvent()...
        /// <summary>
        /// IsValid starts false, so with no handler that sets it the editor always counts as
        /// invalid.
        /// </summary>
        internal bool RaiseTriggerValidatingEvent(TriggerUILibrary library) {

            // Go ahead and allow for binders to no be specified to allow the host app to handle
            // populating the binder.
            var args = new TriggerValidatingEventArgs() { IsValid = false, Library = library, Handled = false, Binder = this.DataBinder };

            //	Validation is necessary in order to perform the following:
            //	1. Ensure all required values are supplied for the trigger configuration.
            //	2. Change the visuals to indicate if we're in a valid trigger state.
            //	3. Allow the Create/Save button to become enabled or not.
            mCurrentValidateArgs = args;
            TriggerValidating(this, args);
            // Cleared straight away so a Validate call made outside a validation pass cannot
            // schedule a rerun with stale args.
            mCurrentValidateArgs = null;
            return args.IsValid;
        }
        #endregion

        #region PerformDelayedValidation(args)...
        /// <summary>
        /// Reruns validation after 250 ms so that a newly expanded Expander has laid out its
        /// content and the tooltip can attach to a visible control. Handled is reset because the
        /// first pass may have set it.
        /// </summary>
        private void PerformDelayedValidation(TriggerValidatingEventArgs args) {
            var timer = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(250) };
            timer.Tick += (s, a) => {
                args.Handled = false;
                TriggerValidating(this, args);
                // Stopped after the first tick, so each call reruns validation exactly once.
                timer.Stop();
            };
            timer.Start();
        }
        #endregion

        #region Validate...

        #region Validate(control, validationPassed, errorMessage)...
        /// <summary>
        /// Finds the nearest Expander above the control. If it is collapsed during a validation
        /// pass, the method expands it and defers the failure display to a delayed rerun;
        /// otherwise it opens the Expander and shows the failure at once. Returns false whenever
        /// validation did not pass, including when the control is not a UserControl.
        /// </summary>
        public bool Validate(IValidatingControl control, bool validationPassed, string errorMessage) {
            if (validationPassed)
                return true;

            var uiControl = control as UserControl;
            if (uiControl == null)
                return false;

            Expander foundParent = null;
            for (var parent = VisualTreeHelper.GetParent(uiControl); parent != null; parent = VisualTreeHelper.GetParent(parent)) {
                if (parent is Expander) {
                    foundParent = (Expander)parent;
                    break;
                }
            }

            // Outside RaiseTriggerValidatingEvent, mCurrentValidateArgs is null and there is no
            // pass to rerun.
            if (foundParent != null && !foundParent.IsExpanded && mCurrentValidateArgs != null) {
                foundParent.IsExpanded = true;
                PerformDelayedValidation(mCurrentValidateArgs);

            } else {
                if (foundParent != null)
                    foundParent.IsExpanded = true;
                uiControl.BringIntoView();
                // Layout is forced so the control has its final position before the failure
                // tooltip is placed against it.
                uiControl.UpdateLayout();
                control.FailValidation(errorMessage);
            }
            return false;
        }
        #endregion

        #region ClearPlainValidation(control)...
        /// <summary>
        /// Clears plain validation from the provided control.
        /// </summary>
        /// <param name="control">The control to clear validation errors out of.</param>
        public void ClearPlainValidation(Control control) {

            //	We have failed validation, so we need to animate the fade out of the tooltip that we put up
            //	to indicate the problem area.
            var toolTip = (System.Windows.Controls.ToolTip)control.ToolTip;
            if (toolTip != null) {
                // The fade-out runs only when this control showed a failure since its last clear.
                if (failedValidation.Contains(control)) {
                    toolTip.BeginAnimation(UserControl.OpacityProperty, this.GetFadeOutAnimation(1000));
                    ColorAnimation newAnimation = new ColorAnimation();
                    newAnimation.From = Colors.Red;
                    newAnimation.To = Colors.Black;
                    newAnimation.Duration = new System.Windows.Duration(new TimeSpan(0, 0, 1));
                    // Animates BorderBrush, so it must be a SolidColorBrush that is not frozen,
                    // such as the one ValidatePlain sets.
                    control.BorderBrush.BeginAnimation(SolidColorBrush.ColorProperty, newAnimation);
                }
                failedValidation.Remove(control);
            }
        }
        #endregion

        #region ValidatePlain(control, successCondition, errorMessage)...
        /// <summary>
        /// Performs a plain validation on the provided control, validating that the successCondition is met, 
        /// otherwise shows an error tooltip with the provided error message.
        /// </summary>
        /// <param name="control">The control being validated.</param>
        /// <param name="successCondition">The success condition for the validation.</param>
        /// <param name="errorMessage">The error message to show upon failure to validate the success condition.</param>
        /// <returns>True if the success condition is met, false otherwise.</returns>
        public bool ValidatePlain(Control control, bool successCondition, string errorMessage) {

            //	Validate that the success condition was met.
            if (successCondition)
                return true;

            //	We failed validation... make sure that the control is marked as invalid and display a tooltip indicating 
            //	exactly what needs to be set.
            var toolTip = (System.Windows.Controls.ToolTip)control.ToolTip;
            // The existing ToolTip must be a ToolTip object; a plain string tooltip makes the cast
            // above throw.
            if (toolTip == null)
                control.ToolTip = toolTip = new System.Windows.Controls.ToolTip();

            toolTip.Content = errorMessage;
            toolTip.PlacementTarget = control;
            toolTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            toolTip.VerticalAlignment = System.Windows.VerticalAlignment.Bottom;
            toolTip.Visibility = System.Windows.Visibility.Visible;
            toolTip.IsOpen = true;

            // A fresh brush is used so that the later colour animation does not touch a shared or
            // frozen brush.
            control.BorderBrush = new SolidColorBrush(Colors.Red);

            // The fade-in runs over 1000 ms from opacity 0 to 1.
            toolTip.BeginAnimation(UserControl.OpacityProperty, this.GetFadeInAnimation(1000));

            //	Record the control so we can uniquely animate the reset of its UI when the user fixes the problem.
            failedValidation.Add(control);

            control.BringIntoView();
            control.Focus();
            return false;
        }
        #endregion

        #endregion

        #region GetFadeInAnimation(milliseconds)...
        /// <summary>
        /// Returns a new animation on each call, so callers never share animation state.
        /// </summary>
        private System.Windows.Media.Animation.DoubleAnimation GetFadeInAnimation(int milliseconds) {
            System.Windows.Media.Animation.DoubleAnimation fadeIn = new System.Windows.Media.Animation.DoubleAnimation();
            fadeIn.From = 0f;
            fadeIn.To = 1f;
            fadeIn.Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(milliseconds));

            return fadeIn;
        }
        #endregion
        #region GetFadeOutAnimation(milliseconds)...
        private System.Windows.Media.Animation.DoubleAnimation GetFadeOutAnimation(int milliseconds) {
            System.Windows.Media.Animation.DoubleAnimation fadeOut = new System.Windows.Media.Animation.DoubleAnimation();
            fadeOut.From = 1f;
            fadeOut.To = 0f;
            fadeOut.Duration = new System.Windows.Duration(TimeSpan.FromMilliseconds(milliseconds));

            return fadeOut;
        }
        #endregion

    }
}
