/*
 * Holds label settings for sheet zones, layering zone-specific defaults over those of the wall
 * component base. Only the parameterless constructor applies these defaults; the copy and
 * deserialization constructors pass straight to the base constructors.
 */
using Daldaren.Interfaces;
using Daldaren.LabelingServices;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Runtime.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class SheetZoneLabelSettings : WallComponentLabelSettings, IPersist, ISerializable
    {
        public SheetZoneLabelSettings()
        {
            this.InitializeDefaultValues();
        }

        public SheetZoneLabelSettings(SheetZoneLabelSettings props) : base(props)
        {
        }

        public override void InitializeDefaultValues()
        {
            // Base defaults run first so the assignments below override the shared values.
            base.InitializeDefaultValues();
            base.Font = new OptiFont("Verdana", Units.TolSixInchToInternal);
            base.Symbol = LabelSymbol.DIAMOND;
            base.SuppressLabels = false;
            // Labels read "SZ" followed by the incremental sequence token.
            base.Template = "SZ" + InternalLabelingConstants.IncrementalSequence;
            base.IsPinned = false;
            base.LabelWallSide = ComponentLabelWallSide.Inside;
            // The 1.25-inch offset is converted into internal length units.
            base.LabelOffsetDist = UnitsFactory.DefaultInstance.DistanceToInternal(1.25f, Units.LengthUnits.Inches);
        }

        protected SheetZoneLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
