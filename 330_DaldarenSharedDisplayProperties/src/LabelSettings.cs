/*
 * Supplies default label settings for portals and columns on top of WallComponentLabelSettings.
 * Each parameterless constructor calls that class's InitializeDefaultValues override. The copy and
 * serialization constructors leave all state to the base class, so copied or deserialized
 * instances keep their source values instead of these defaults.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing;
using System.Runtime.Serialization;

using Daldaren.Interfaces;
using Daldaren.Framework;
using Daldaren.Shared;
using LormeNix.WindowsControls;
using Daldaren.Shared.Forms2;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class PortalLabelSettings : WallComponentLabelSettings, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable
    {
        public PortalLabelSettings() : base()
        {
            this.InitializeDefaultValues();
        }

        public PortalLabelSettings(PortalLabelSettings spls) : base(spls)
        {
        }
        /// <summary>
        /// Deserialization under ISerializable calls this constructor, and the base constructor
        /// restores every stored value.
        /// </summary>
        private PortalLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
        /// <summary>
        /// The base override is not called here, so this class picks only these five values. The
        /// 1.25 offset is converted into internal distance units through the default units factory.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            this.Symbol = LabelSymbol.Number;
            this.Font = new OptiFont("Arial", Units.TolSixInchToInternal);
            this.LabelWallSide = ComponentLabelWallSide.Top;
            this.LabelOffsetDist = UnitsFactory.DefaultInstance.DistanceToInternal(1.25f);
            this.Template = InternalLabelingConstants.EntityLabel;
        }
    }


    [Serializable]
    public class ColumnLabelSettings : WallComponentLabelSettings, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable
    {
        public ColumnLabelSettings() : base()
        {
            this.InitializeDefaultValues();
        }

        public ColumnLabelSettings(ColumnLabelSettings cls) : base(cls)
        {
        }
        private ColumnLabelSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
        public override void InitializeDefaultValues()
        {
            // Base defaults are applied first so that the column values below overwrite them.
            base.InitializeDefaultValues();

            this.Symbol = LabelSymbol.Letter;
            this.Font = new OptiFont("Verdana", .2f);
            // The template field is set directly, as "PC" followed by the consolidated sequence
            // constant.
            this.tmpt = "PC" + InternalLabelingConstants.ConsolidatedSequence;
            this.LabelWallSide = ComponentLabelWallSide.Top;
            this.LabelOffsetDist = UnitsFactory.DefaultInstance.DistanceToInternal(1.25f);
        }
    }
}
