using System.Collections.Generic;

namespace NorreDex.Core.Models
{
    /// <summary>
    /// A hanger model.
    /// </summary>
    public class Hanger
    {
        /// <summary>
        /// ID for this hanger.
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// Custom ID for this hanger.
        /// </summary>
        public string IDCustom { get; set; }
        /// <summary>
        /// Hanger Name.
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Catalog reference.
        /// </summary>
        public string Catalog { get; set; }
        /// <summary>
        /// Recommended Selling Price.
        /// </summary>
        public double MSRP { get; set; }

        /// <summary>
        /// Combinations of different sizes associated with this hanger.
        /// </summary>
        public HangerModel Model { get; set; }

        /// <summary>
        /// If current Hanger is a truss model.
        /// </summary>
        public TrussModel Truss { get; set; }

        /// <summary>
        /// Notes associated with this hanger.
        /// </summary>
        public List<Note> Notes { get; set; }

        /// <summary>
        /// Parameterless constructor for object initializers and serializers. It leaves Notes null.
        /// </summary>
        public Hanger()
        {
        }

        /// <summary>
        /// Builds a hanger and makes sure ID, IDCustom and Catalog are never left as empty strings.
        /// </summary>
        public Hanger(string id, string idcustom, string name, string Catalog, double MSRP)
        {
            Name = name;
            this.Catalog = Catalog;
            this.MSRP = MSRP;
            // Starts Notes as an empty list so callers can add to it without a null check.
            Notes = new List<Note>();

            // Falls back to the custom ID when the primary ID is empty. When both are empty, it
            // uses a fixed placeholder.
            ID = id != "" ? id : idcustom != "" ? idcustom : "missing guid";
            // Mirror of the ID rule. Each identifier takes the other's value when only one is
            // given.
            IDCustom = idcustom != "" ? idcustom : id != "" ? id : "missing guid";
            // An empty catalog reference is replaced with "See Website".
            this.Catalog = Catalog != "" ? Catalog : (Catalog != "" ? Catalog : "See Website");
        }

        /// <summary>
        /// Height of the hanger model, or of the truss model when no hanger model is set.
        /// </summary>
        public ushort Height()
        {
            // A hanger without a size model is treated as a truss hanger. In that case Truss must
            // be set, or reading its height throws.
            if (Model == null)
            {
                return Truss.Height;
            }
            return Model.Height;
        }

        /// <summary>
        /// Width of the hanger model, or zero when no hanger model is set.
        /// </summary>
        public ushort Width()
        {
            if (Model == null)
            {
                // Truss hangers report zero width, so callers must not divide by or size against
                // it without checking.
                return 0;
            }
            return Model.Width;
        }
    }
}
