using System;
using Daldaren.Shared.ImportEntities;

namespace Daldaren.ServiceInterfaces.Importing.Wall
{
    /// <summary>
    /// An imported wall: thickness and heights in internal units, exterior and load bearing flags.
    /// </summary>
    [Serializable]
    public class WallImportArgs : EntityImportArgs
    {
        public float WallThickness { get; set; }
        public float BottomHeight { get; set; }
        public float TopHeight { get; set; }
        public bool IsExterior { get; set; }
        public bool IsLoadBearing { get; set; }
    }

    /// <summary>
    /// An imported wall opening (window or door): rough opening size and header height in internal units.
    /// </summary>
    [Serializable]
    public class OpeningImportArgs : EntityImportArgs
    {
        public bool IsWindow { get; set; }
        public float RoughOpeningWidth { get; set; }
        public float RoughOpeningHeight { get; set; }
        public float HeaderHeight { get; set; }
    }
}
