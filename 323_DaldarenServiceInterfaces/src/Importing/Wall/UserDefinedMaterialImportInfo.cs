using System;

namespace Daldaren.ServiceInterfaces.Importing.Wall
{
    /// <summary>
    /// A user-defined rectangular material of an imported wall member: whether there is one, and
    /// its width and depth.
    /// </summary>
    [Serializable]
    public class UserDefinedMaterialImportInfo
    {
        public bool IsUserDefinedMaterial { get; set; }

        public float Width { get; set; }

        public float Depth { get; set; }
    }
}
