using System;
using System.Linq;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.MaterialsAPI
{
    /// <summary>
    /// Base of the searchers: the id is looked up first, since a material read back in the same
    /// database keeps it; only a material from elsewhere is matched by its metadata.
    /// </summary>
    internal abstract class MaterialMetadataSearcher : IMaterialMetadataSearcher
    {
        protected MaterialMetadataSearcher(MaterialClassType matClassType)
        {
            Translator = MaterialMetadataFactory.GetTranslator(matClassType);
        }

        public IMaterialMetadataTranslator Translator { get; private set; }

        public IMaterial FindOrCreate(Guid materialId, string metadata)
        {
            IMaterial material = materialId == Guid.Empty ? null : MaterialApi.Definitions.FindMaterial(materialId);
            if (material != null || string.IsNullOrEmpty(metadata))
            {
                return material;
            }
            return Find(Translator.ParseMetadata(metadata));
        }

        /// <summary>
        /// The stored material whose properties the parsed metadata holds.
        /// </summary>
        protected abstract IMaterial Find(IMaterialMetadata metadata);
    }

    /// <summary>
    /// User defined materials are matched by the user defined material manager on the metadata's
    /// name and sizes.
    /// </summary>
    internal abstract class UserDefinedMaterialMetadataSearcher : MaterialMetadataSearcher
    {
        protected UserDefinedMaterialMetadataSearcher(MaterialClassType matClassType)
            : base(matClassType)
        {
        }

        protected override IMaterial Find(IMaterialMetadata metadata)
        {
            return BusinessManagers.MaterialsInventoryPurchasing.UserDefinedMaterialManagerBC.FindByMetadata((UserDefinedMaterialMetadata)metadata, Translator.MatClassType);
        }
    }

    internal sealed class UserDefinedRectangularMetadataSearcher : UserDefinedMaterialMetadataSearcher
    {
        public UserDefinedRectangularMetadataSearcher() : base(MaterialClassType.UDRectangular) { }
    }

    internal sealed class UserDefinedFastenerMetadataSearcher : UserDefinedMaterialMetadataSearcher
    {
        public UserDefinedFastenerMetadataSearcher() : base(MaterialClassType.UDFasteners) { }
    }

    internal sealed class UserDefinedSheetMetadataSearcher : UserDefinedMaterialMetadataSearcher
    {
        public UserDefinedSheetMetadataSearcher() : base(MaterialClassType.UDSheet) { }
    }

    internal sealed class UserDefinedStripMetadataSearcher : UserDefinedMaterialMetadataSearcher
    {
        public UserDefinedStripMetadataSearcher() : base(MaterialClassType.UDStrip) { }
    }

    internal sealed class UserDefinedIShapeMetadataSearcher : UserDefinedMaterialMetadataSearcher
    {
        public UserDefinedIShapeMetadataSearcher() : base(MaterialClassType.UDIShapes) { }
    }

    internal sealed class UserDefinedCShapeMetadataSearcher : UserDefinedMaterialMetadataSearcher
    {
        public UserDefinedCShapeMetadataSearcher() : base(MaterialClassType.UDCShapes) { }
    }

    internal sealed class UserDefinedTShapeMetadataSearcher : UserDefinedMaterialMetadataSearcher
    {
        public UserDefinedTShapeMetadataSearcher() : base(MaterialClassType.UDTShapes) { }
    }

    /// <summary>
    /// An odd size lumber is the one of its parent lumber's category cut to the same undersizes.
    /// </summary>
    internal sealed class OddSizeLumberMetadataSearcher : MaterialMetadataSearcher
    {
        public OddSizeLumberMetadataSearcher() : base(MaterialClassType.OddSizeLumber) { }

        protected override IMaterial Find(IMaterialMetadata metadata)
        {
            var oddSize = (OddSizeLumberMetadata)metadata;
            var parent = MaterialApi.Definitions.FindMaterial(oddSize.ParentLumberId) as Material;
            if (parent == null)
            {
                return null;
            }
            var category = MaterialApi.Definitions.GetMaterialCategory(parent.MaterialCategoriesId) as MaterialCategory;
            if (category == null)
            {
                return null;
            }
            foreach (IMaterial material in category.Materials)
            {
                var lumber = material as OddSizeLumber;
                if (lumber != null && lumber.ParentLumberId == oddSize.ParentLumberId
                    && Math.Abs(lumber.WidthUndersize - oddSize.OddWidth) <= ConstantTable.SizeTolerance
                    && Math.Abs(lumber.DepthUndersize - oddSize.OddDepth) <= ConstantTable.SizeTolerance)
                {
                    return lumber;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A hybrid (alternate) lumber is the one made of the same member lumbers.
    /// </summary>
    internal sealed class AlternateLumberMetadataSearcher : MaterialMetadataSearcher
    {
        public AlternateLumberMetadataSearcher() : base(MaterialClassType.AlternateLumber) { }

        protected override IMaterial Find(IMaterialMetadata metadata)
        {
            var hybrid = (AlternateLumberMetadata)metadata;
            if (hybrid.MemberLumberIds.Count == 0)
            {
                return null;
            }
            var first = MaterialApi.Definitions.FindMaterial(hybrid.MemberLumberIds[0]) as Material;
            var category = first == null ? null : MaterialApi.Definitions.GetMaterialCategory(first.MaterialCategoriesId) as MaterialCategory;
            if (category == null)
            {
                return null;
            }
            foreach (IMaterial material in category.Materials)
            {
                var lumber = material as AlternateLumber;
                if (lumber != null && lumber.HybridMembers.Select(m => m.Id).SequenceEqual(hybrid.MemberLumberIds))
                {
                    return lumber;
                }
            }
            return null;
        }
    }
}
