/*
 * Defines a serializable IRC edition derived from BuildingCodeIRC2021 that allows only ASCE722 as
 * its loading standard and takes its description from a separately keyed resource. Unlike the
 * earlier IRC editions, its copy constructor also assigns AnalyticalDesignMethodEnd from the
 * source after the base chain has copied the rest.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Engineering.Design.Configuration;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIRC2024 : BuildingCodeIRC2021
    {
        #region Constructor
        public BuildingCodeIRC2024() { }
        public BuildingCodeIRC2024(BuildingCodePropertiesIBC source) : base(source) 
        {
            // Runs after every base constructor, so the source's value replaces any value the base
            // chain gave this property. A null source throws NullReferenceException here unless
            // the base threw first.
            AnalyticalDesignMethodEnd = source.AnalyticalDesignMethodEnd;
        }

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }

        #region Serialize/Deserialize Methods
        /// <summary>
        /// Reads nothing itself; AnalyticalDesignMethodEnd comes back only through the base
        /// deserialization.
        /// </summary>
        protected BuildingCodeIRC2024(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion Serialize/Deserialize Methods
        #endregion Constructor
        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IRC2024; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.IRC2024;
            }
        }
        #endregion Properties
        #region BuildingCodeIRC2024 Structure Check Properties
        public override bool ValidSettingsForStructureChecks
        {
            get
            {
                return false;
            }
        }
        #endregion
        #region IRC2024 listing
        public override string Description
        {
            get
            {
                return Strings.Text(BuildingCodeStrings.IRC2024Description);
            }
        }
        #endregion
        public override LoadingStandardType[] AllowedLoadingStandardTypes
        {
            get
            {
                return
                    new LoadingStandardType[] { LoadingStandardType.ASCE722 };
            }
        }
    }
}
