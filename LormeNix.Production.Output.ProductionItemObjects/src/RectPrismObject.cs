using System.Collections.Generic;

namespace LormeNix.Production.Output.ProductionItemObjects
{
    /// <summary>
    /// A rectangular (or I-beam) member handed to an output driver in the "Item" column of the
    /// item object tables: its size in suite units, its names and keys, the plies it stands for
    /// and the machining features on it.
    /// </summary>
    public class RectPrismObject : ItemObject
    {
        public RectPrismObject()
        {
            Features = new List<ItemFeature>();
        }

        public float ActualThickness { get; set; }

        public float ActualWidth { get; set; }

        public float Length { get; set; }

        public float ActualLength { get; set; }

        public float NominalThickness { get; set; }

        public float NominalWidth { get; set; }

        public float NominalLength { get; set; }

        public float RoundedLength { get; set; }

        /// <summary>"Rectangular" or an I-beam profile name.</summary>
        public string Profile { get; set; }

        public float FlangeDepth { get; set; }

        public float WebThickness { get; set; }

        public int Plies { get; set; }

        public string PartLabel { get; set; }

        /// <summary>The entity's interface name, e.g. "IWoodWallMember".</summary>
        public string EntityType { get; set; }

        public string LevelName { get; set; }

        public string ParentCassette { get; set; }

        public string PanelId { get; set; }

        public string MaterialCode { get; set; }

        public string MaterialID { get; set; }

        public string MaterialSize { get; set; }

        public string MaterialGrade { get; set; }

        public string MaterialSpecies { get; set; }

        public bool GetsComments { get; set; }

        public List<ItemFeature> Features { get; set; }
    }
}
