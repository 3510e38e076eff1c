/*
 * Checks that LoadTriggerDefinition creates and caches one instance for each concrete Trigger type
 * and maps its construct type to it, turns away other types without touching the map, and that
 * CreateBinder makes a new binder on each call.
 */
namespace AutoMate.Triggers.Tests {

    using System;

    using Xunit;

    /// <summary>
    /// The TriggerLibrary rules that LoadAssembly and GetEditor rest on.
    /// </summary>
    public class TriggerLibraryTests {

        public class SampleBinder : IBinder {
            public void CopyTo(IBinder binder) {
            }
        }

        /// <summary>
        /// SampleTrigger is concrete and has a parameterless constructor, so the library can create
        /// it and map SampleBinder to it.
        /// </summary>
        public class SampleTrigger : Trigger {
            public override Type ConstructType {
                get { return typeof(SampleBinder); }
            }
        }

        [Fact]
        public void LoadTriggerDefinition_GivesOneInstanceAndMapsItsConstructType() {
            var library = new TriggerLibrary();

            Trigger first = library.LoadTriggerDefinition(typeof(SampleTrigger));

            Assert.IsType<SampleTrigger>(first);
            Assert.Same(first, library.LoadTriggerDefinition(typeof(SampleTrigger)));
            Assert.Same(first, library.TriggerConstructMap[typeof(SampleBinder)]);
        }

        [Fact]
        public void LoadTriggerDefinition_GivesNullForATypeThatIsNotAConcreteTrigger() {
            var library = new TriggerLibrary();

            Assert.Null(library.LoadTriggerDefinition(typeof(string)));
            // Trigger is abstract, so it is turned away like string, which is no Trigger subclass.
            Assert.Null(library.LoadTriggerDefinition(typeof(Trigger)));
            Assert.Empty(library.TriggerConstructMap);
        }

        [Fact]
        public void CreateBinder_GivesANewBinderOfTheConstructType() {
            var library = new TriggerLibrary();
            Trigger trigger = library.LoadTriggerDefinition(typeof(SampleTrigger));

            IBinder binder = library.CreateBinder(trigger);

            Assert.IsType<SampleBinder>(binder);
            // CreateBinder calls Activator on each call, so two calls give two distinct binders.
            Assert.NotSame(binder, library.CreateBinder(trigger));
        }
    }
}
