/*
 * Label settings for ceiling joists that declare no fields of their own. The default constructor
 * seeds the label template through InitializeDefaultValues. Copying and serialization pass
 * straight to LabelSettingsBase, so every stored value lives in the base class.
 */
using Daldaren.Enums;
using System;
using System.Runtime.Serialization;
using Daldaren.LocalizedStrings;
using Daldaren.Security;
using Daldaren.Shared;
using Daldaren.Utilities;
using LormeNix.Settings;
using LormeNix.BuildingCode;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class CeilingJoistLabelSettings : LabelSettingsBase
    {
        #region Constructors
        /// <summary>
        /// the default constructor
        /// </summary>
        public CeilingJoistLabelSettings() : base()
        {
            // Only this constructor seeds defaults; the copy and deserialization constructors
            // leave tmpt to whatever the base class sets.
            InitializeDefaultValues();
        }

        /// <summary>
        /// copy constructor
        /// </summary>
        public CeilingJoistLabelSettings(CeilingJoistLabelSettings settings) : base(settings)
        {
        }

        #endregion

        #region Overrides

        public override void InitializeDefaultValues()
        {
            // The default template is the literal prefix "CJ" with the ConsolidatedSequence
            // constant appended.
            tmpt = "CJ" + InternalLabelingConstants.ConsolidatedSequence;
        }
        #endregion 

        #region Serialization and Object overrides

        /// <summary>
        /// This private deserialization constructor is reached by the serializer. With no fields
        /// declared here, all state is restored by the base class.
        /// </summary>
        private CeilingJoistLabelSettings( SerializationInfo info, StreamingContext context )
            : base( info, context )
        {
        }

        /// <summary>
        /// Writes only what the base writes, which matches the constructor above that reads only
        /// through the base.
        /// </summary>
        public override void GetObjectData( SerializationInfo info, StreamingContext context )
        {
            base.GetObjectData( info, context );
        }

        #endregion
    }
}
