// Stand-in for DevExpress.Xpf.PivotGrid (DevExpress.Xpf.PivotGrid.v22.1): a pivot grid's fields with
// their captions and summary types, batched updates, and its layout saved to and restored from a
// stream as XML of its fields (each property that DXSerializer.AllowProperty allows).
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Xpf.Core.Serialization;

namespace DevExpress.Xpf.PivotGrid
{
    public partial class PivotGridField : FrameworkContentElement
    {
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(PivotGridField), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty SummaryTypeProperty =
            DependencyProperty.Register("SummaryType", typeof(SummaryItemType), typeof(PivotGridField), new PropertyMetadata(SummaryItemType.Sum));

        public string FieldName { get; set; }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public SummaryItemType SummaryType
        {
            get { return (SummaryItemType)GetValue(SummaryTypeProperty); }
            set { SetValue(SummaryTypeProperty, value); }
        }
    }

    public partial class PivotGridControl : Control
    {
        public static readonly DependencyProperty ShowGrandTotalsForSingleValuesProperty =
            DependencyProperty.Register("ShowGrandTotalsForSingleValues", typeof(bool), typeof(PivotGridControl), new PropertyMetadata(false));

        private int _updateCount;

        public PivotGridFieldCollection Fields { get; } = new PivotGridFieldCollection();

        public bool ShowGrandTotalsForSingleValues
        {
            get { return (bool)GetValue(ShowGrandTotalsForSingleValuesProperty); }
            set { SetValue(ShowGrandTotalsForSingleValuesProperty, value); }
        }

        public bool IsUpdateLocked => _updateCount > 0;

        public void BeginUpdate() => _updateCount++;

        public void EndUpdate() => _updateCount = Math.Max(0, _updateCount - 1);

        public void SaveLayoutToStream(Stream stream)
        {
            var root = new XElement("Layout", new XAttribute("name", "$PivotGridControl"));
            if (DXSerializer.IsPropertyAllowed(this, ShowGrandTotalsForSingleValuesProperty))
            {
                root.Add(new XAttribute("ShowGrandTotalsForSingleValues", ShowGrandTotalsForSingleValues));
            }

            foreach (var field in Fields)
            {
                var element = new XElement("Field", new XAttribute("FieldName", field.FieldName ?? string.Empty));
                if (DXSerializer.IsPropertyAllowed(this, PivotGridField.CaptionProperty))
                {
                    element.Add(new XAttribute("Caption", field.Caption ?? string.Empty));
                }

                if (DXSerializer.IsPropertyAllowed(this, PivotGridField.SummaryTypeProperty))
                {
                    element.Add(new XAttribute("SummaryType", field.SummaryType));
                }

                root.Add(element);
            }

            root.Save(stream);
        }

        public void RestoreLayoutFromStream(Stream stream)
        {
            var root = XElement.Load(stream);
            var grandTotals = root.Attribute("ShowGrandTotalsForSingleValues");
            if (grandTotals != null && DXSerializer.IsPropertyAllowed(this, ShowGrandTotalsForSingleValuesProperty))
            {
                ShowGrandTotalsForSingleValues = bool.Parse(grandTotals.Value);
            }

            foreach (var element in root.Elements("Field"))
            {
                var field = Fields.FirstOrDefault(f => (f.FieldName ?? string.Empty) == (string)element.Attribute("FieldName"));
                if (field == null)
                {
                    continue;
                }

                if (element.Attribute("Caption") != null && DXSerializer.IsPropertyAllowed(this, PivotGridField.CaptionProperty))
                {
                    field.Caption = (string)element.Attribute("Caption");
                }

                if (element.Attribute("SummaryType") != null && DXSerializer.IsPropertyAllowed(this, PivotGridField.SummaryTypeProperty))
                {
                    field.SummaryType = (SummaryItemType)Enum.Parse(typeof(SummaryItemType), (string)element.Attribute("SummaryType"));
                }
            }

            DXSerializer.RaiseEndDeserializing(this);
        }
    }
}
