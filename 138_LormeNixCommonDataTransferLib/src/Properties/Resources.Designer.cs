namespace LormeNix.Common.DataTransferLib.Properties
{
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static System.Resources.ResourceManager resourceMan;
        private static System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new System.Resources.ResourceManager("LormeNix.Common.DataTransferLib.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AccumulationSchemes => ResourceManager.GetString("AccumulationSchemes", resourceCulture);
        internal static string ApplicationCategories => ResourceManager.GetString("ApplicationCategories", resourceCulture);
        internal static string CostCategories => ResourceManager.GetString("CostCategories", resourceCulture);
        internal static string DatabaseNotConfigured => ResourceManager.GetString("DatabaseNotConfigured", resourceCulture);
        internal static string DefaultPrimaryDBProfileName => ResourceManager.GetString("DefaultPrimaryDBProfileName", resourceCulture);
        internal static string DefaultSecondaryDBProfileName => ResourceManager.GetString("DefaultSecondaryDBProfileName", resourceCulture);
        internal static string EncryptionPasswordIncorrect => ResourceManager.GetString("EncryptionPasswordIncorrect", resourceCulture);
        internal static string HelpMessage => ResourceManager.GetString("HelpMessage", resourceCulture);
        internal static string ImportVersionNotSupported => ResourceManager.GetString("ImportVersionNotSupported", resourceCulture);
        internal static string IncompatibleAction => ResourceManager.GetString("IncompatibleAction", resourceCulture);
        internal static string InvalidLogin => ResourceManager.GetString("InvalidLogin", resourceCulture);
        internal static string InvalidOptions => ResourceManager.GetString("InvalidOptions", resourceCulture);
        internal static string ItemMaster => ResourceManager.GetString("ItemMaster", resourceCulture);
        internal static string MaterialAliases => ResourceManager.GetString("MaterialAliases", resourceCulture);
        internal static string MaterialCategories => ResourceManager.GetString("MaterialCategories", resourceCulture);
        internal static string MaterialCostSchemes => ResourceManager.GetString("MaterialCostSchemes", resourceCulture);
        internal static string MaterialLists => ResourceManager.GetString("MaterialLists", resourceCulture);
        internal static string MaterialSymbols => ResourceManager.GetString("MaterialSymbols", resourceCulture);
        internal static string NoOrganizationMapping => ResourceManager.GetString("NoOrganizationMapping", resourceCulture);
        internal static string NotAuthorized => ResourceManager.GetString("NotAuthorized", resourceCulture);
        internal static string OrgIdNotFound => ResourceManager.GetString("OrgIdNotFound", resourceCulture);
        internal static string OrgNameNotFound => ResourceManager.GetString("OrgNameNotFound", resourceCulture);
        internal static string ProgressDialog_Exporting => ResourceManager.GetString("ProgressDialog_Exporting", resourceCulture);
        internal static string ProgressDialog_Importing => ResourceManager.GetString("ProgressDialog_Importing", resourceCulture);
        internal static string ProgressDialog_Processing => ResourceManager.GetString("ProgressDialog_Processing", resourceCulture);
        internal static string ProgressDialog_Transferring => ResourceManager.GetString("ProgressDialog_Transferring", resourceCulture);
        internal static string RoundingWastageSchemes => ResourceManager.GetString("RoundingWastageSchemes", resourceCulture);
        internal static string SymbolsDefinitions => ResourceManager.GetString("SymbolsDefinitions", resourceCulture);
        internal static string TargetPluginNotFound => ResourceManager.GetString("TargetPluginNotFound", resourceCulture);
        internal static string UnhandledExceptionMsg => ResourceManager.GetString("UnhandledExceptionMsg", resourceCulture);
        internal static string UserIdNotFound => ResourceManager.GetString("UserIdNotFound", resourceCulture);
        internal static string UserNameNotFound => ResourceManager.GetString("UserNameNotFound", resourceCulture);
        internal static string ViewLogDetails => ResourceManager.GetString("ViewLogDetails", resourceCulture);
    }
}
