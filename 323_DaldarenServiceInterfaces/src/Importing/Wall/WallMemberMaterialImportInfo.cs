using System;

namespace Daldaren.ServiceInterfaces.Importing.Wall
{
    /// <summary>
    /// The material of an imported wall member as the old job named it (consider list, material
    /// name and id, size), its plies, whether the defaults are kept, whether it lies rotated, and
    /// a user-defined size.
    /// </summary>
    [Serializable]
    public class WallMemberMaterialImportInfo
    {
        public string ConsiderListName { get; set; }

        public string MaterialName { get; set; }

        public string MaterialID { get; set; }

        public float Width { get; set; }

        public float Depth { get; set; }

        public int Plies { get; set; }

        public bool UseDefaultMaterial { get; set; }

        public bool UseDefaultPly { get; set; }

        public bool RotatedMaterial { get; set; }

        public UserDefinedMaterialImportInfo UDM { get; set; } = new UserDefinedMaterialImportInfo();
    }
}
