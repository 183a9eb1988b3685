namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// The drawing file formats a DWG or DXF drawing can be saved in (part 113).
    /// </summary>
    public enum DXFDWGFileFormatEnum
    {
        AutoCAD2000,
        AutoCAD2007,
        AutoCAD2010,
        AutoCAD2013,
        AutoCAD2018
    }

    /// <summary>
    /// How drawings are saved: the DWG/DXF format (part 113).
    /// </summary>
    public partial class SaveProperties : PropertiesBase
    {
        public DXFDWGFileFormatEnum DXFDWGFileFormat { get; set; }

        /// <summary>
        /// Whether temporary dimensions are saved with the job (part 196); off by default.
        /// </summary>
        public bool Save_TempDimensions { get; set; }

        /// <summary>
        /// The oldest format, which every reader opens.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            DXFDWGFileFormat = DXFDWGFileFormatEnum.AutoCAD2000;
        }
    }

    public static partial class ProgramSettings
    {
        /// <summary>
        /// The save settings: those registered, else the defaults.
        /// </summary>
        static public SaveProperties SaveProperties
        {
            get { return (SaveProperties)GetProgramSetting(typeof(SaveProperties)); }
        }
    }
}
