namespace LormeNix.DisplayProperties
{
    /// <summary>
    /// What a crash may offer (part 324's crash recovery): reloading the job that failed, and
    /// relaunching the program.
    /// </summary>
    public class CrashRecoveryProperties : PropertiesBase
    {
        public bool AllowJobReload { get; set; }

        public bool EnableApplicationRelaunch { get; set; }

        /// <summary>
        /// Both offered.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            AllowJobReload = true;
            EnableApplicationRelaunch = true;
        }
    }

    public static partial class ProgramSettings
    {
        /// <summary>
        /// The crash recovery settings: those registered, else the defaults.
        /// </summary>
        static public CrashRecoveryProperties CrashRecoveryProperties
        {
            get { return (CrashRecoveryProperties)GetProgramSetting(typeof(CrashRecoveryProperties)); }
        }
    }
}
