using System;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

// The hip infill's label and its lay-in gable trusses: written from part 088's auto-frame manager,
// which labels a hip infill it made (its hip infill label generator) and, for the lay-in gable
// method, adds the lay-in gable truss with the job's infill settings and a material.
namespace Daldaren.Entity
{
    public partial class HipInfill : IEntityLabel
    {
        private readonly List<LayinGableTrussProperties> layinGableTrusses = new List<LayinGableTrussProperties>();

        /// <summary>
        /// The settings of each lay-in gable truss added to the infill, in the order added.
        /// </summary>
        public IList<LayinGableTrussProperties> LayinGableTrusses
        {
            get { return layinGableTrusses.AsReadOnly(); }
        }

        /// <summary>
        /// Adds a lay-in gable truss to the infill: its settings are a copy of the lay-in gable
        /// settings given, made of the given material, with the studs spaced and cut short as the
        /// infill settings say.
        /// </summary>
        public void AddLayinGableTruss(LayinGableTrussProperties layinGableProperties, TrussTypeMaterialProperties materialProperties, InfillProperties infillProperties)
        {
            if (layinGableProperties == null)
                throw new ArgumentNullException(nameof(layinGableProperties));

            LayinGableTrussProperties truss = new LayinGableTrussProperties(layinGableProperties);
            if (materialProperties != null)
                truss.TrussMemberMaterialProperties = TrussTypeMaterialProperties.NewInstance(materialProperties);
            if (infillProperties != null)
            {
                truss.StudSpacing = infillProperties.VerticalStudSpacing;
                truss.MinimumStudLength = infillProperties.MinimumStudLength;
            }
            layinGableTrusses.Add(truss);
        }

        #region IEntityLabel

        public ILabel Label { get; set; }

        public Type LabelSettingsType
        {
            get { return typeof(DisplayHipInfillLabelSettings); }
        }

        public string EntityLabelType
        {
            get { return EntityTypeName; }
        }

        public bool IsMyLabel(ILabel label)
        {
            return ReferenceEquals(label, Label);
        }

        /// <summary>
        /// The infill's label moves freely (no constraint line).
        /// </summary>
        public LineSeg GetLabelPositionConstraintSegment(ILabel label, ViewType vt)
        {
            return null;
        }

        /// <summary>
        /// In the middle of the infill: the mean of its chords' ends in plan.
        /// </summary>
        public LocationLabel GetDefaultLabelLocation(ILabel label)
        {
            float x = 0f, y = 0f;
            int count = 0;
            var chords = new List<EntitySegment>();
            if (Chords != null)
                chords.AddRange(Chords);
            if (BottomChord != null)
                chords.Add(BottomChord);
            foreach (EntitySegment chord in chords)
            {
                LineSeg seg = chord.Seg2D;
                if (seg == null)
                    continue;
                x += seg.StartPoint.X + seg.EndPoint.X;
                y += seg.StartPoint.Y + seg.EndPoint.Y;
                count += 2;
            }
            if (count == 0)
                return label == null ? null : new LocationLabel(label.Location);
            return new LocationLabel(new FPoint(x / count, y / count));
        }

        #endregion IEntityLabel
    }
}
