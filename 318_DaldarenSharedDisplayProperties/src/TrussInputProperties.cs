/*
 * Holds the per-truss input settings on top of the base truss properties: the run type, the offset
 * direction, infill settings for hip overframe, valley and piggyback areas, and the parapet
 * attachment input. The copy constructors build new infill and parapet objects from the source's
 * objects, and the hip overframe infill is created with defaults the first time it is read.
 * Setting the parapet attachment input also rebuilds the base ParapetInfo from its heights and
 * backspan, so both views stay in step.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Security.Permissions;
using LormeNix.DisplayProperties;
using SpacingMethod = LormeNix.ModeledTruss.SpacingMethod;
using Daldaren.Base;
using ParapetAttachmentInfo = Daldaren.ServiceInterfaces.ParapetAttachmentInfo;
using Daldaren.ServiceInterfaces;
using Daldaren.LocalizedStrings;
using StringIDs = Daldaren.LocalizedStrings.Strings.ID;
using Daldaren.ModeledTruss.Interface;
using LormeNix.MaterialManagement.BusinessEntities;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class TrussInputProperties : TrussProperties
	{
        #region Enums

        public enum TrussRun
        {
            [LocDisplayName(StringIDs.SingleTruss)]
            Single,
            [LocDisplayName(StringIDs.RunToPoint)]
            RunToPoint,
            [LocDisplayName(StringIDs.RunToLine)]
            RunToLine,
            // Read by the truss display properties (part 318) under these names.
            None,
        }

        public enum OffsetDirection
        {
            /// <summary>
            /// Casting to int gives 2 for Positive and 0 for Negative; no member has the value 1.
            /// </summary>
            [LocDisplayName(StringIDs.PositiveOffset)]
            Positive = 2,
            [LocDisplayName(StringIDs.NegativeOffset)]
            Negative = 0
        }

        #endregion

        #region Instance Variables (6)

        private TrussRun runType;
        /// <summary>
        /// Left null so the InfillHipOverframeProperties getter can create its defaulted instance
        /// when it is first needed.
        /// </summary>
        private InfillProperties infillHipOverframeProperties = null;
        private OffsetDirection offsetDir = OffsetDirection.Positive;
        private InfillProperties infillValleyProperties = new InfillProperties();
        private InfillProperties infillPiggyProperties = new InfillProperties();
        private ParapetAttachmentInputProperties _parapetAttachmentInputProperties = new ParapetAttachmentInputProperties();

        #endregion

        #region Constructors (4)

        /// <summary>
        /// Only the base is set up here, so the run type stays at its default of Single, the offset
        /// at Positive, and the parapet input at a fresh default object.
        /// </summary>
        public TrussInputProperties(TrussTypeMaterialProperties materialProps)
            : base(materialProps)
        { }
        public TrussInputProperties(TrussProperties p) : base(p)
        {
            // The parapet input comes from the base ParapetInfo. The run type, offset and infills
            // keep their field defaults.
            _parapetAttachmentInputProperties = new ParapetAttachmentInputProperties(p.ParapetInfo);
        }
        public TrussInputProperties(TrussInputProperties p) : base(p)
		{
            // This reads through the lazy getter, so a source that never had hip overframe infill
            // still passes on the defaulted instance.
            InfillHipOverframeProperties = new InfillProperties(p.InfillHipOverframeProperties);
            InfillValleyProperties = new InfillProperties(p.InfillValleyProperties);
            InfillPiggyProperties = new InfillProperties(p.InfillPiggyProperties);
            // A null parapet input on the source stays null here rather than becoming a default
            // object.
            _parapetAttachmentInputProperties = p.ParapetAttachmentProperties == null ? null : new ParapetAttachmentInputProperties(p.ParapetAttachmentProperties);
            this.RunType = p.RunType;
            this.OffsetDir = p.OffsetDir;
		}

        /// <summary>
        /// Only base state is restored here, so this class's fields keep their initializer values.
        /// </summary>
        protected TrussInputProperties(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        #endregion

        #region Properties (6)

        public TrussRun RunType
        {
            get { return runType; }
            set { runType = value; }
        }

        public OffsetDirection OffsetDir
        {
            get { return offsetDir; }
            set { offsetDir = value; }
        }

        public InfillProperties InfillHipOverframeProperties
        {
            get
            {
                if (infillHipOverframeProperties == null)
                {
                    // Defaults are a vertical stud spacing of 2 and the HipOverframe spacing
                    // method.
                    infillHipOverframeProperties = new InfillProperties() {VerticalStudSpacing = 2, SpacingMethod = SpacingMethod.HipOverframe};
                }
                return infillHipOverframeProperties;
            }
            set
            {
                infillHipOverframeProperties = value;
            }
        }

        [Browsable(false)]
        public InfillProperties InfillValleyProperties
        {
            get { return infillValleyProperties; }
            set { infillValleyProperties = value; }
        }

        [Browsable(false)]
        public InfillProperties InfillPiggyProperties
        {
            get { return infillPiggyProperties; }
            set { infillPiggyProperties = value; }
        }

        [Browsable(false)]
        public ParapetAttachmentInputProperties ParapetAttachmentProperties
        {
            get { return _parapetAttachmentInputProperties; }
            set
            {
                // The value must not be null, because the next step reads its vertical member
                // height, drop height and backspan right away to rebuild ParapetInfo.
                _parapetAttachmentInputProperties = value;
                this.ParapetInfo = new ParapetAttachmentInfo(_parapetAttachmentInputProperties.VerticalMemberHeight,
                                                            _parapetAttachmentInputProperties.VerticalMemberDropHeight,
                                                            _parapetAttachmentInputProperties.Backspan, true);
            }
        }

        #endregion
    }
}
