/*
 * Holds fork gap settings as a serializable model: the gap width and maximum panel width in
 * internal units, a support type, and whether panels go between the forks. Defaults are set on
 * construction, the copy constructor copies all four fields, and SerializeHelper reads and writes
 * serialized data.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.DisplayProperties;
using LormeNix.Settings;

using Daldaren;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.Serialization;

using Daldaren.Shared;

using LengthUnits = Daldaren.Shared.Units.LengthUnits;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class ForkGapProperties : PropertiesBase, IPersist, ISerializable
    {
        private float width;
        private ForkGapSupport supportType;
        private bool panelsPlacedBetweenForks;
        private float maxPanelWidth;

        public float Width
        {
            get { return width; }
            set { width = value; }
        }
        public ForkGapSupport SupportType
        {
            get { return supportType; }
            set { supportType = value; }
        }

        public bool PanelsPlacedBetweenForks
        {
            get { return panelsPlacedBetweenForks; }
            set { panelsPlacedBetweenForks = value; }
        }

        public float MaxPanelWidth
        {
            get { return maxPanelWidth; }
            set { maxPanelWidth = value; }
        }

        public ForkGapProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// Copies all four fields, and src must not be null. Any new field must be added here too.
        /// </summary>
        public ForkGapProperties(ForkGapProperties src)
        {
            Width = src.Width;
            SupportType = src.SupportType;
            PanelsPlacedBetweenForks = src.PanelsPlacedBetweenForks;
            MaxPanelWidth = src.MaxPanelWidth;
        }

        /// <summary>
        /// Wraps this instance itself, so edits through the wrapper change this object.
        /// </summary>
        public DisplayForkGapProperties CreateCompositeDisplayProperty()
        {
            DisplayForkGapProperties displayProperties = new DisplayForkGapProperties();
            displayProperties.ContainedProperties = this;
            return displayProperties;
        }

        public override void InitializeDefaultValues()
        {
            // Sets defaults of a 6 ft gap, panel support, panels placed between the forks and a 4
            // ft maximum panel width, with both widths converted to internal units.
            Width = UnitsFactory.DefaultInstance.DistanceToInternal(6, LengthUnits.Feet);
            SupportType = ForkGapSupport.Panels;
            PanelsPlacedBetweenForks = true;
            MaxPanelWidth = UnitsFactory.DefaultInstance.DistanceToInternal(4, LengthUnits.Feet);
        }

        #region ISerializable Members
        private ForkGapProperties(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion
    }
}
