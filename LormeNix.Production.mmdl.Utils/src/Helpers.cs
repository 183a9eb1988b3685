namespace LormeNix.Production.mmdl.Utils
{
    public static class Helpers
    {
        /// <summary>
        /// The kind's name for the user, from the interface name of its entities: "IWoodWallMember"
        /// is "WoodWallMember", "IAddinRoofSolid" is "RoofSolid".
        /// </summary>
        public static string GetCollectionTypeName(string collectionType)
        {
            string name = collectionType.StartsWith("I") ? collectionType.Substring(1) : collectionType;
            return name.StartsWith("Addin") ? name.Substring("Addin".Length) : name;
        }
    }
}
