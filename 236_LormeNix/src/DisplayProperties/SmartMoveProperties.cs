using System;

namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The program's smart move settings (see ProgramSettings.SmartMoveProperties; read by part
    /// 190): whether a smart move edits entities that are not shown.
    /// </summary>
    [Serializable]
    public class SmartMoveProperties : PropertiesBase
    {
        public bool EditNonVisibleEntities { get; set; }

        public override void InitializeDefaultValues()
        {
            EditNonVisibleEntities = false;
        }
    }
}
