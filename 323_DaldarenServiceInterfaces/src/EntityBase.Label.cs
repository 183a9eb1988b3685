using System;

namespace Daldaren.ServiceInterfaces
{
    // The label members of the entities' base that the dimension entities override (part 196):
    // an entity with no product and no consolidation settles for these.
    public abstract partial class EntityBase
    {
        /// <summary>
        /// Reads the base's own field, its id, from a saved entity's primitive stream.
        /// </summary>
        protected void StreamInPrimitives(LormeNix.Persistence.Utilities.MMDLPrimitiveReader reader)
        {
            ID = reader.ReadGuid();
        }

        protected void StreamOutPrimitives(LormeNix.Persistence.Utilities.MMDLPrimitiveWriter writer)
        {
            writer.Write(ID);
        }

        public virtual Daldaren.Materials.IMaterial LabelProduct
        {
            get { return null; }
        }

        public virtual string LabelProductName
        {
            get { return LabelProduct != null ? LabelProduct.ProductName : String.Empty; }
        }

        public virtual MidfixGroupEnum LabelMidfixGroup
        {
            get { return MidfixGroupEnum.Default; }
        }

        public virtual ConsolidationGroupEnum LabelConsolidationGroup
        {
            get { return ConsolidationGroupEnum.None; }
        }

        public virtual string LabelConsolidationCode(IConsolidationCodeSettings settings)
        {
            return LabelProductName;
        }

        /// <summary>
        /// The plies the label counts (one, where an entity names no other).
        /// </summary>
        public virtual int LabelPly
        {
            get { return 1; }
        }

        public virtual float LabelLength(IConsolidationCodeSettings settings)
        {
            return 0.0f;
        }
    }
}
