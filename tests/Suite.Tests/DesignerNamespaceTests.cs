using System;
using System.Xml;
using LormeNix.Reporting.DesignerModel;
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

        // Pasting (115): a pasted grouping or report item whose Name attribute is empty gets the
        // same generated name as one without the attribute.
        [Fact]
        public void RenameItemHierarchy_GivesAnEmptyGroupingNameAGeneratedOne()
        {
            Assert.Equal(PastedName(new DesignGroupingNames().RenameItemHierarchy, "Grouping", "<Grouping/>"),
                         PastedName(new DesignGroupingNames().RenameItemHierarchy, "Grouping", "<Grouping Name=\"\"/>"));
        }

        [Fact]
        public void RenameItemHierarchy_GivesAnEmptyItemNameAGeneratedOne()
        {
            Assert.Equal(PastedName(new LayoutItemNames().RenameItemHierarchy, "Textbox", "<Textbox/>"),
                         PastedName(new LayoutItemNames().RenameItemHierarchy, "Textbox", "<Textbox Name=\"\"/>"));
        }

        private static string PastedName(Action<XmlElement> rename, string element, string item)
        {
            var xml = new XmlDocument();
            xml.LoadXml("<ReportItems>" + item + "</ReportItems>");
            rename(xml.DocumentElement);
            return ((XmlElement)xml.GetElementsByTagName(element)[0]).GetAttribute("Name");
        }

        // A namespace that ignores case checks a new name against a case-sensitive linked
        // namespace as the name is written, so a clash there refuses the rename.
        [Fact]
        public void CanRename_RefusesANameHeldByACaseSensitiveLinkedNamespace()
        {
            var names = new Namespace<object>(false);
            names.Add("Group1", new object());
            var linked = new Namespace<object>();
            linked.Add("Group2", new object());
            names.AddLinkedNamespace(linked);

            Assert.False(names.CanRename("Group1", "Group2"));
            Assert.True(names.CanRename("Group1", "Group3"));
        }
    }
}
