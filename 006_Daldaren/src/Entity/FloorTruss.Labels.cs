// The floor truss's roles that later parts call through and its files leave unwritten: its labels
// as IContainsMultipleLabels (part 186's elevations read them), its length estimate
// (ILinearEntityEstimate) and its automation XML (part 332's truss validation).
using System;
using System.Collections.Generic;
using System.Linq;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Utilities.XmlComparison;

namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        /// <summary>
        /// Plan views show the truss's label, elevations its cassette elevation label; an entry is
        /// null where that label was never made.
        /// </summary>
        public IList<ILabel> GetLabelsForView(ViewType view)
        {
            var labels = new List<ILabel>();
            if ((view & ViewType.Plan) != 0)
            {
                labels.Add(Label);
            }
            if ((view & ViewType.Elevation) != 0)
            {
                labels.Add(CassetteElevationLabel);
            }
            return labels;
        }

        public string GetLabelTemplateForView(ViewType view, string labelTemplate)
        {
            return labelTemplate;
        }

        /// <summary>
        /// The truss's labels carry one text: the others take the changed label's new text.
        /// </summary>
        public void LabelPropertyChanged(ILabel oldLabel, ILabelProperties newLabelProperties)
        {
            foreach (var other in GetLabelsForView(ViewType.Plan | ViewType.Elevation))
            {
                if (other != null && other != oldLabel)
                {
                    other.Text = newLabelProperties.Text;
                    EntityChanged(other, EntityChangeType.TrussLabelingChanged);
                }
            }
        }

        public void ResetLabelPositions(ViewType view)
        {
            foreach (var label in GetLabelsForView(view).Where(l => l != null))
            {
                label.MoveLocation();
                EntityChanged(label, EntityChangeType.LabelMoved);
            }
        }

        public Type LabelSettingsTypeForLabel(ILabel label)
        {
            return LabelSettingsType;
        }

        public void PrepareLabelsForView(ViewType view)
        {
        }

        public bool LabelsTextCanDiffer
        {
            get { return false; }
        }

        /// <summary>
        /// The lines a floor truss is drawn with: a library, a production or a user truss.
        /// </summary>
        public IEnumerable<Mask> PossibleEntityMasks
        {
            get
            {
                yield return Types.MaskDetail(FamilyType.FloorTruss, FloorTrussLineID.LibraryFloorTruss);
                yield return Types.MaskDetail(FamilyType.FloorTruss, FloorTrussLineID.ProductionFloorTruss);
                yield return Types.MaskDetail(FamilyType.FloorTruss, FloorTrussLineID.UserFloorTruss);
            }
        }

        /// <summary>
        /// A truss is estimated while it has a usable length.
        /// </summary>
        public bool IsValid
        {
            get { return HasValidLength; }
        }

        /// <summary>
        /// The truss under its label: its profile (generic data) and its details, as the filter asks.
        /// </summary>
        public XmlComparableBase GetXmlTrussOuput(XmlTrussOuputTypes outputValueTypes)
        {
            var truss = new XmlComparableCollection(EntityName);
            if (outputValueTypes.HasFlag(XmlTrussOuputTypes.GenerericData))
            {
                var profile = new XmlComparableCollection("Profile");
                profile.Children.Add(XmlDistances("Span, Depth, Width, Bottom Height, Top Height, Ply",
                    Span, Properties.TrussDepth, Properties.FloorTrussWidth, BottomHeight, TopHeight, Properties.Ply));
                truss.Children.Add(profile);
            }
            if (outputValueTypes.HasFlag(XmlTrussOuputTypes.Details))
            {
                var details = new XmlComparableCollection("Truss Details");
                foreach (var detail in Entities.Filter<FloorTrussDetail>())
                {
                    var node = new XmlComparableCollection(detail.EntityName);
                    node.Children.Add(XmlDistances("Location X, Location Y, Width", detail.Location.X, detail.Location.Y, detail.Width));
                    details.Children.Add(node);
                }
                truss.Children.Add(details);
            }
            return truss;
        }

        private static XmlComparablePackedFloatArray XmlDistances(string name, params float[] values)
        {
            var array = new XmlComparablePackedFloatArray(name, values.Length, 1, "{0}", Units.ToleranceDistance);
            array.SetValue(0, values);
            return array;
        }
    }
}
