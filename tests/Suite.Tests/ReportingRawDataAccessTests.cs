using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.RawDataAccess.FrameImage;
using LormeNix.Reporting.RawDataAccess.Objects;
using Xunit;

namespace Suite.Tests
{
    /// <summary>
    /// The reporting raw data access (part 131): the frame image settings as their context parses,
    /// imports and writes them, and the custom report item list read from its settings XML.
    /// </summary>
    public class ReportingRawDataAccessTests
    {
        private const string StyleId = "3F2504E0-4F89-11D3-9A0C-0305E82C3301";

        private static string Style(string name, bool isUserDefined) =>
            "<FrameSettings><DiagramStyles><DiagramStyle Id=\"" + StyleId + "\"><Name>" + name + "</Name><IsUserDefined>"
            + (isUserDefined ? "true" : "false") + "</IsUserDefined></DiagramStyle></DiagramStyles></FrameSettings>";

        [Fact]
        public void AUserImportingAPackageKeepsTheirOwnStyle()
        {
            var context = new FrameImageSettingsContext(Style("Mine", true)) { IsLormeNixUser = false };

            context.ImportSettings(Style("Supplier", false), null);

            var style = (DiagramStyleObject)context.GetByType(typeof(DiagramStyleObject)).Single();
            Assert.Equal("Mine", style.Name);
        }

        [Fact]
        public void SavedFrameSettingsKeepTheColoursOfTheirSchemes()
        {
            var settings = new FrameSettings();
            settings.Deserialize(XmlReader.Create(new StringReader(
                "<FrameSettings><ColourSchemes><ColourScheme Id=\"" + StyleId + "\"><Name>Print</Name>"
                + "<EntityColours><EntityColour Id=\"String\">#FF0000</EntityColour></EntityColours>"
                + "</ColourScheme></ColourSchemes></FrameSettings>")));

            var text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                settings.Serialize(writer);
            }

            Assert.Contains("<EntityColour Id=\"String\">#FF0000</EntityColour>", text.ToString());
        }

        [Fact]
        public void CustomReportItemsWithoutASequenceComeLastInTheirOrder()
        {
            string Item(string type, string sequence) =>
                "<CustomReportItem><Type>" + type + "</Type><CodeModule>Items.dll</CodeModule><ClassName>" + type + "Item</ClassName>"
                + (sequence == null ? "" : "<Sequence>" + sequence + "</Sequence>") + "</CustomReportItem>";

            var items = CriDefinitionHelper.DecodeCollection(
                "<CustomReportItems>" + Item("Table", null) + Item("Chart", null) + Item("Image", "1") + "</CustomReportItems>");

            Assert.Equal(new[] { "Image", "Table", "Chart" }, items.Select(item => item.TypeId));
        }
    }
}
