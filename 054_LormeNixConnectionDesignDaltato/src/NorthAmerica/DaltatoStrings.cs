/*
 * Holds the string constants used with the hanger engine: field names, engine DLL file names and
 * type namespace prefixes. DaltatoEngineNameSpace chooses the namespace prefix from the region
 * that ConnectorEnginePlatformHelper reports.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    internal static class DaltatoStrings
    {
        public const string StyleType = "StyleType";
        public const string JoistType = "JoistType";
        public const string HeaderType = "HeaderType";
        public const string SlopeType = "SlopeType";
        public const string TFSlopeType = "TFSlopeType";
        public const string SkewType = "SkewType";
        public const string NailUse = "NailUse";
        public const string NoteType = "NoteType";
        public const string BackBlock = "BackBlock";
        public const string TopFlange = "TopFlange";
        public const string FaceMount = "FaceMount";
        public const string Concealed = "Concealed";

        /// <summary>
        /// There are 64-bit and 32-bit file names for each region. The names containing Can are the
        /// Canadian builds.
        /// </summary>
        public const string DaltatoHangerNet64CanDll = "daltatoHangerNet64Can.DLL";
        public const string DaltatoHangerNet32CanDll = "daltatoHangerNet32Can.DLL";
        public const string DaltatoHangerNet64Dll = "daltatoHangerNet64.DLL";
        public const string DaltatoHangerNet32Dll = "daltatoHangerNet32.DLL";

        /// <summary>
        /// The prefixes end with a dot, so a type name can be appended directly.
        /// </summary>
        private const string DaltatoNamespaceCanada = "SimpsonStrongTie.HangerSelector.Canada.";
        private const string DaltatoNamespaceUS = "SimpsonStrongTie.HangerSelector.";

        public static string DaltatoEngineNameSpace
        {
            get
            {
                // The US region is checked first. If the helper reports neither region, an empty
                // prefix is returned.
                if (ConnectorEnginePlatformHelper.IsUsRegion)
                {
                    return DaltatoNamespaceUS;
                }

                if (ConnectorEnginePlatformHelper.IsCanadianRegion)
                {
                    return DaltatoNamespaceCanada;
                }

                return string.Empty;
            }
        }
    }
}
