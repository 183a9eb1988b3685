using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml;
using LormeNix.Reporting.DesignerModel;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using Xunit;
using MC = LormeNix.Reporting.ReportEngine.Core;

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

        // Undo of a deleted custom property (115) puts it back through InsertNamed; a later
        // delete by name then removes the right property from the stored list.
        [Fact]
        public void CustomPropertyPutBackByUndoStaysAlignedWithTheStoredList()
        {
            var stored = new List<MC.CustomProperty> { Property("A"), Property("B") };
            var properties = (DesignCustomProperties)Create(typeof(DesignCustomProperties), null, stored);
            DesignCustomProperty a = properties.GetProperty("A");

            properties.DeleteProperty("A");
            properties.InsertNamed(null, a);
            properties.DeleteProperty("B");

            Assert.Equal(new[] { "A" }, stored.ConvertAll(p => p.Name.Source));
        }

        // Parameter values (115): a value read without Value or Label gets them typed as the
        // report engine reads them, and a decimal constant typed under a comma culture is saved
        // in invariant form.
        [Fact]
        public void ParameterValuesGetTheEnginesTypesAndDecimalsAreSavedInvariant()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<ParameterValue/>");
            var rdl = new MC.ParameterValue(null, null, xml.DocumentElement);
            Create(typeof(DesignParameterValue), null, rdl);
            Assert.Equal(MC.ExpressionType.Variant, rdl.Value.Type);
            Assert.Equal(MC.ExpressionType.String, rdl.Label.Type);

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                object value = Create(typeof(DesignValue), null, new MC.Expression(null, null, "1,5", MC.ExpressionType.Double));
                var text = new StringBuilder();
                using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { ConformanceLevel = ConformanceLevel.Fragment }))
                {
                    typeof(DesignValue).GetMethod("ToXml", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(XmlWriter) }, null).Invoke(value, new object[] { writer });
                }
                Assert.Equal("<Value>1.5</Value>", text.ToString());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        private static MC.CustomProperty Property(string name)
        {
            return new MC.CustomProperty(new MC.Expression(null, null, name, MC.ExpressionType.String), new MC.Expression(null, null, "1", MC.ExpressionType.Variant));
        }

        private static object Create(Type type, params object[] args)
        {
            return Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.NonPublic, null, args, null);
        }
    }
}
