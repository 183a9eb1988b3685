using System;

namespace Daldaren.ServiceInterfaces.Importing.Wall
{
    /// <summary>
    /// The material an imported wall member names: the legacy list, material name and ID it is
    /// looked up by, its size, plies and rotation, whether the wall's default material and ply stand
    /// instead, and the user-defined material it is when no list holds it.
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

        public bool RotatedMaterial { get; set; }

        public bool UseDefaultMaterial { get; set; }

        public bool UseDefaultPly { get; set; }

        public UserDefinedMaterialImportInfo UDM { get; set; } = new UserDefinedMaterialImportInfo();
    }
}
