using System;

namespace LormeNix.Materials.Common
{
    /// <summary>
    /// Holds data to define built-in providers for item master, ect.
    /// </summary>
    public static class DataTransfer
    {
        /// <summary>
        /// Data transfer material list provider
        /// </summary>
        public static Guid MaterialListsProviderId
        {
            // Each provider id is exposed through a getter-only property over a readonly field, so
            // callers cannot replace the built-in provider ids.
            get { return _materialListsProviderId; }
        }
        /// <summary>
        /// Every provider id below must be unique across this class, because a provider is
        /// identified only by its Guid. Changing one makes data that carries the old value no
        /// longer match its provider.
        /// </summary>
        private static readonly Guid _materialListsProviderId = new Guid("{CAB07779-80EA-4DD7-86E3-4B4C9D99DDA1}");

        /// <summary>
        /// Data transfer material category provider
        /// </summary>
        public static Guid MaterialCategoriesProviderId
        {
            get { return _materialCategoriesProviderId; }
        }
        /// <summary>
        /// The material categories provider and the application categories provider have different
        /// ids. The two kinds of category stay separate even though both are categories.
        /// </summary>
        private static readonly Guid _materialCategoriesProviderId = new Guid("{6D9A7A41-A750-463F-9DE9-45DBCC858E5A}");

        /// <summary>
        /// Data transfer application category provider
        /// </summary>
        public static Guid ApplicationCategoriesProviderId
        {
            get { return _applicationCategoriesProviderId; }
        }
        /// <summary>
        /// Application category keys used by ApplicationMaterialKey are different from this
        /// provider id; this Guid names the provider, not a category.
        /// </summary>
        private static readonly Guid _applicationCategoriesProviderId = new Guid("{4F62E612-20F0-4BFF-A180-7E3CED38E2E4}");

        /// <summary>
        /// Data transfer material cost category provider
        /// </summary>
        public static Guid MaterialCostCategoriesProviderId
        {
            get { return _materialCostCategoriesProviderId; }
        }
        private static readonly Guid _materialCostCategoriesProviderId = new Guid("{1204E791-86D0-4BFB-9F2A-6F0B76602F6D}");

        /// <summary>
        /// Data transfer material subsitution category provider
        /// </summary>
        public static Guid MaterialSubstitutionCategoriesProviderId
        {
            get { return _materialSubstitutionCategoriesProviderId; }
        }
        private static readonly Guid _materialSubstitutionCategoriesProviderId = new Guid("{B8CBD8AB-82B7-4E7D-9D82-87A9B38C8402}");

        /// <summary>
        /// Data transfer material rounding provider
        /// </summary>
        public static Guid MaterialRoundingProviderId
        {
            get { return _materialRoundingProviderId; }
        }
        private static readonly Guid _materialRoundingProviderId = new Guid("{8590430A-C1A6-4164-857C-32FED3722EBF}");

        /// <summary>
        /// Data transfer material accumulation provider
        /// </summary>
        public static Guid MaterialAccumulationProviderId
        {
            get { return _materialAccumulationProviderId; }
        }
        /// <summary>
        /// Each remaining provider covers one kind of material data, so each has its own fixed id
        /// and they must never share a value.
        /// </summary>
        private static readonly Guid _materialAccumulationProviderId = new Guid("{299CC97C-0C74-4B4C-8EEC-FFB5B11FF9CB}");

        /// <summary>
        /// Data transfer material cost scheme provider
        /// </summary>
        public static Guid MaterialCostSchemesProviderId
        {
            get { return _materialCostSchemesProviderId; }
        }
        private static readonly Guid _materialCostSchemesProviderId = new Guid("{973674C6-5A15-4A38-9FFE-C21D40523933}");

        /// <summary>
        /// Data transfer part code provider
        /// </summary>
        public static Guid PartCodesProviderId
        {
            get { return _partCodesProviderId; }
        }
        private static readonly Guid _partCodesProviderId = new Guid("{03F6EC6D-BB3D-4F5D-9C51-5D04A78D2E51}");

        /// <summary>
        /// Data transfer material default provider
        /// </summary>
        public static Guid MaterialDefaultsProviderId
        {
            get { return _materialDefaultsProviderId; }
        }
        private static readonly Guid _materialDefaultsProviderId = new Guid("{16B0D42B-D562-4F22-B3C4-1D488C494DA5}");

        /// <summary>
        /// Data transfer material symbol provider
        /// </summary>
        public static Guid MaterialSymbolsProviderId
        {
            get { return _materialSymbolsProviderId; }
        }
        private static readonly Guid _materialSymbolsProviderId = new Guid("{55A34CC8-292E-48F5-9B3F-CEA3B6D4C044}");

        /// <summary>
        /// Data transfer material symbol definitions provider
        /// </summary>
        public static Guid MaterialSymbolDefinitionsProviderId
        {
            get { return _materialSymbolDefinitionsProviderId; }
        }
        private static readonly Guid _materialSymbolDefinitionsProviderId = new Guid("{8F979230-68D4-4C88-B8B1-EC2957AEB9E8}");

        /// <summary>
        /// Data transfer material alias provider
        /// </summary>
        public static Guid MaterialAliasesProviderId
        {
            get { return _materialAliasesProviderId; }
        }
        private static readonly Guid _materialAliasesProviderId = new Guid("{15D6B94F-364E-4844-A7A3-D8FC597ED1EC}");

        /// <summary>
        /// Data transfer item master provider
        /// </summary>
        public static Guid ItemMasterProviderId
        {
            get { return _itemMasterProviderId; }
        }
        /// <summary>
        /// The item master provider is the one named in the class summary; like the others it is a
        /// fixed value that other code looks up by Guid.
        /// </summary>
        private static readonly Guid _itemMasterProviderId = new Guid("{25BC6336-4393-4F2D-8223-82559CD4755F}");
    }
}
