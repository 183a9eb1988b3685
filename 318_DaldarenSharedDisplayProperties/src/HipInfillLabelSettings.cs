/*
 * Label settings for hip infill. The default constructor sets the label template to "HI" followed
 * by the consolidated sequence constant.
 */
using System;
using LormeNix.DisplayProperties;
using Daldaren.Serialization;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Utilities;
using LocStringsIDs = Daldaren.LocalizedStrings.Strings.ID;
using Daldaren.Shared;
using Daldaren.Model;
using LormeNix.Settings;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable()]
    public class HipInfillLabelSettings : LabelSettingsBase, ISerializable, IPersist
    {
        public HipInfillLabelSettings(): base()
        {
            // Only the default constructor applies these defaults; the copy constructor takes its
            // values from the base class copy.
            InitializeDefaultValues();
        }

        public HipInfillLabelSettings(HipInfillLabelSettings settings)
            : base(settings) { }

        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            // Runs after the base defaults, so this template replaces whatever template the base
            // set.
            this.tmpt = "HI" + InternalLabelingConstants.ConsolidatedSequence;
        }

        #region Constructors
        /// <summary>
        /// Public deserialization constructor that leaves all restoring to the base class.
        /// </summary>
        public HipInfillLabelSettings(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion
    }
}
