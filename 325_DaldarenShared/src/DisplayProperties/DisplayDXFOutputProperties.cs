using System;
using LormeNix.DisplayProperties;

// The job's settings for saving a view as a DXF or DWG drawing (written from part 020's file
// handler, Route_SaveView; no part declares it).
namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// How a view is saved as a DXF or DWG drawing.
    /// </summary>
    [Serializable]
    public class DisplayDXFOutputProperties : PropertiesBase
    {
        public DisplayDXFOutputProperties()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// Whether all the levels of the job go into one drawing (otherwise a drawing is saved
        /// for each level).
        /// </summary>
        public bool ConsolidateLevels { get; set; }

        /// <summary>
        /// The drawing units per world unit (1: the drawing is in the program's units).
        /// </summary>
        public float ScaleFactor { get; set; } = 1f;

        public override void InitializeDefaultValues()
        {
            ConsolidateLevels = false;
            ScaleFactor = 1f;
        }
    }
}
