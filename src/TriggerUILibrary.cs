/*
 * Maps triggers to the WPF editor types that edit them and hands out one cached edit pane per
 * trigger. LoadAssembly must run first: it scans an assembly's exported TriggerEditor subclasses,
 * reads each one's TriggerEditorAttribute, and records the editor type under the trigger that
 * LoadTriggerDefinition returns for the attributed type. GetEditor then finds the trigger, either
 * directly or through TriggerConstructMap for a construct type. It builds a pane on the first
 * request and returns that same pane afterwards.
 */
namespace AutoMate.Triggers.UI {

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Diagnostics;

    public class TriggerUILibrary : TriggerLibrary {

        public TriggerUILibrary() {
            Editors = new Dictionary<Trigger, ITriggerEditPane>();
            TriggerEditors = new Dictionary<Trigger, Type>();
        }

        protected Dictionary<Trigger, ITriggerEditPane> Editors { get; private set; }
        protected Dictionary<Trigger, Type> TriggerEditors { get; private set; }

        /// <summary>
        /// On a miss, this creates the editor with its parameterless constructor, attaches it, sets
        /// the pane's Trigger and UILibrary, and caches the pane under the trigger. On a hit it
        /// returns the cached pane, and editorType is not used.
        /// </summary>
        private ITriggerEditPane CreateEditPane(Type editorType, Trigger trigger) {
            if (!Editors.ContainsKey(trigger)) {
                var tep = new AutoMate.Triggers.UI.WPF.TriggerEditPane();
                var editor = (UI.WPF.TriggerEditor)Activator.CreateInstance(editorType);
                editor.Trigger = trigger;
                tep.AttachEditor(editor);
                tep.Trigger = trigger;
                tep.UILibrary = this;
                Editors.Add(trigger, tep);
                return tep;
            }
            else
                return Editors[trigger];
        }

        public void LoadAssembly(string path) {
            this.LoadAssembly(Assembly.LoadFile(path));
        }

        public void LoadAssembly(Assembly assy) {

            //  Find trigger editors and map them based on the type that they edit.
            foreach (Type type in assy.GetExportedTypes()) {
                if (type.IsSubclassOf(typeof(AutoMate.Triggers.UI.WPF.TriggerEditor))) {
                    TriggerEditorAttribute attribute = (TriggerEditorAttribute)type.GetCustomAttributes(typeof(TriggerEditorAttribute), false).FirstOrDefault();
                    if (attribute != null && attribute.Edits != null) {
                        Trigger trigger = this.LoadTriggerDefinition(attribute.Edits);
                        if (trigger != null) {
                            // The first editor registered for a trigger is kept; a later one for
                            // the same trigger only writes a debug line.
                            if (TriggerEditors.ContainsKey(trigger)) {
                                Debug.WriteLine(string.Format("An editor for {0} has already been saved", trigger.GetType().Name));
                            } else
                                TriggerEditors.Add(trigger, type);
                        }
                    }
                }
            }
        }

        public ITriggerEditPane GetEditor(Type constructType) {
            // Returns null when the construct type has no trigger; GetEditor(Trigger) likewise
            // returns null when no editor type was recorded for it.
            if (!TriggerConstructMap.ContainsKey(constructType)) return null;
            return this.GetEditor(TriggerConstructMap[constructType]);
        }

        public ITriggerEditPane GetEditor(Trigger trigger) {
            if (!TriggerEditors.ContainsKey(trigger)) return null;
            return CreateEditPane(TriggerEditors[trigger], trigger);
        }

        public void LaunchHelp(AutoMate.Utilities.v11.HelpTopics helpTopic) {
            AutoMate.Utilities.v11.HelpManager.OpenTopic(helpTopic);
        }
    }
}
