namespace AutoMate.Triggers {

    using System;
    using System.Collections.Generic;

    #region TriggerLibrary class...
    /// <summary>
    /// Keeps one definition of each trigger type and maps each construct type to its trigger.
    /// </summary>
    public class TriggerLibrary {

        private readonly Dictionary<Type, Trigger> mDefinitions = new Dictionary<Type, Trigger>();

        public TriggerLibrary() {
            this.TriggerConstructMap = new Dictionary<Type, Trigger>();
        }

        #region Public properties...
        /// <summary>
        /// The suite that hosts this library, set by the host.
        /// </summary>
        public HostSuite Suite { get; set; }

        /// <summary>
        /// Maps the construct type of each loaded trigger to its definition.
        /// </summary>
        public Dictionary<Type, Trigger> TriggerConstructMap { get; private set; }
        #endregion

        #region LoadTriggerDefinition(type)...
        /// <summary>
        /// Gives the one definition of a trigger type, created at the first call, and maps its
        /// construct type to it.
        /// </summary>
        /// <param name="type">The trigger type.</param>
        /// <returns>The definition, or null when the type is not a concrete Trigger.</returns>
        public Trigger LoadTriggerDefinition(Type type) {
            if (type == null || type.IsAbstract || !type.IsSubclassOf(typeof(Trigger)))
                return null;

            Trigger trigger;
            if (!this.mDefinitions.TryGetValue(type, out trigger)) {
                trigger = (Trigger)Activator.CreateInstance(type);
                this.mDefinitions.Add(type, trigger);
                this.TriggerConstructMap[trigger.ConstructType] = trigger;
            }
            return trigger;
        }
        #endregion

        #region CreateBinder(trigger)...
        /// <summary>
        /// Creates a new, empty binder of the trigger's construct type.
        /// </summary>
        /// <param name="trigger">The trigger whose binder to create.</param>
        public IBinder CreateBinder(Trigger trigger) {
            return (IBinder)Activator.CreateInstance(trigger.ConstructType);
        }
        #endregion
    }
    #endregion
}
