using System;
using LormeNix.Reporting.DesignerModel.Helpers;
using Xunit;

namespace Suite.Tests
{
    public class DesignerNamespaceTests
    {
        // Unique names (115): generated names count up past the ones held here or in a linked
        // namespace; a name held by a linked namespace is refused; suspended restrictions refuse
        // to generate.
        [Fact]
        public void GenerateName_SkipsHeldNames_AndLinkedNamesAreRefused()
        {
            var names = new Namespace<object>();
            Assert.Equal("Table1", names.GenerateName("Table"));
            Assert.True(names.Add("Table1", new object()));
            Assert.Equal("Table2", names.GenerateName("Table"));

            var linked = new Namespace<object>();
            linked.Add("Table2", new object());
            names.AddLinkedNamespace(linked);
            Assert.False(names.Add("Table2", new object()));
            Assert.Equal("Table3", names.GenerateName("Table"));

            using (names.SuspendNamespaceRestrictions())
            {
                Assert.Throws<InvalidOperationException>(() => names.GenerateName("Table"));
            }
        }
    }
}
