/*
 * Checks that GetLabel uses markup passed in as it stands, reads the member's own EnumMarkup when
 * given null, and gives null when the member has none.
 */
namespace AutoMate.Utilities.UI.Attributes.Tests {

    using System.Reflection;

    using Xunit;

    /// <summary>
    /// The labels that EnumToStringConverter shows for enum members.
    /// </summary>
    public class EnumMarkupAttributeTests {

        public enum Sample {
            [EnumMarkup(Label = "First one")]
            First,
            Second
        }

        [Fact]
        public void GetLabel_GivesTheMarkupLabelOrNull() {
            FieldInfo first = typeof(Sample).GetField("First");
            FieldInfo second = typeof(Sample).GetField("Second");

            Assert.Equal("Given", EnumMarkupAttribute.GetLabel(first, new EnumMarkupAttribute() { Label = "Given" }));
            Assert.Equal("First one", EnumMarkupAttribute.GetLabel(first, null));
            // Second has no EnumMarkup, so GetLabel returns null, not the member's name.
            Assert.Null(EnumMarkupAttribute.GetLabel(second, null));
        }
    }
}
