/*
 * Defines a serializable subclass of BuildingCodeIBC2021 that names ASCE722 as its only loading
 * standard and reads its description from a differently keyed resource. Unlike the earlier
 * editions, its copy constructor also carries over AnalyticalDesignMethodEnd from the source.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Engineering.Design.DesignRegistry;
using LormeNix.Engineering.BuildingCode.Display;
using LormeNix.Infrastructure.Resources.Strings;

namespace LormeNix.Engineering.BuildingCode
{
    [Serializable]
    public class BuildingCodeIBC2024 : BuildingCodeIBC2021
    {
        #region Constructor

        public BuildingCodeIBC2024() { }
        /// <summary>
        /// The base constructors run first and this assignment runs after them, so the source's
        /// value replaces anything the base chain set. A null source throws NullReferenceException
        /// here unless the base has already thrown.
        /// </summary>
        public BuildingCodeIBC2024(BuildingCodePropertiesIBC source) : base(source) 
        {
            AnalyticalDesignMethodEnd = source.AnalyticalDesignMethodEnd;
        }

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
        }
        #region Serialize/Deserialize Methods
        /// <summary>
        /// Sets nothing itself, so AnalyticalDesignMethodEnd is restored only if the base
        /// deserialization reads it.
        /// </summary>
        protected BuildingCodeIBC2024(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion Serialize/Deserialize Methods

        #endregion Constructor 

        #region Properties
        public override BuildingCodeType Code { get { return BuildingCodeType.IBC2024; } }
        public override Defaults.BuildingCode BuildingCodeEng
        {
            get
            {
                return Defaults.BuildingCode.IBC2024;
            }
        }
        #endregion Properties

        #region BuildingCodeIBC2024 Structure Check Properties
        public override bool ValidSettingsForStructureChecks
        {
            get
            {
                return false;
            }
        }
        #endregion

        #region IBC2024 listing

        public override string Description
        {
            get
            {
                return Strings.Text(BuildingCodeStrings.IBC2024Description);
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
