/*
 * Stores the plane label templates (the base's main template plus ceiling and piggy-back
 * templates) together with the expanded plane info settings, and restores them from serialized
 * data. The ceiling and piggy-back templates are read through private properties that fill in an
 * IncrementalSequence default when the field is null. InitializeDefaultValues sets them explicitly
 * with Sequence instead. The serialization constructor loads fields through SerializeHelper and
 * then lets UpdateOldTemplate rewrite any stored templates into the current internal token form.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class PlaneLabelSettings : LabelSettingsBase, IPersist, ISerializable
    {
        /// <summary>
        /// These fields are the serialized storage; a null value means the default is filled in on
        /// the next read.
        /// </summary>
        private string ceilingTmpt;
        private string piggyBackTmpt;

        public ExpandedPlaneInfoSettings ExpandedInfoSettings
        {
            get { return expandedInfoSettings; }
            set { expandedInfoSettings = value; }
        }

        public string CeilingTemplate
        {
            get { return ceilingInternalTemplate; }
            set { ceilingInternalTemplate = value; }
        }

        /// <summary>
        /// The public CeilingTemplate forwards here, so its first read after a null field writes
        /// the CP default into ceilingTmpt.
        /// </summary>
        private string ceilingInternalTemplate
        {
            get
            {
                if (ceilingTmpt == null)
                {
                    ceilingTmpt = $"CP{InternalLabelingConstants.IncrementalSequence}";
                }
                return ceilingTmpt;
            }
            set
            {
                ceilingTmpt = value;
            }
        }

        public string PiggyBackTemplate
        {
            get { return piggyBackInternalTemplate; }
            set { piggyBackInternalTemplate = value; }
        }

        /// <summary>
        /// The PB default is filled in the same way as the ceiling template's CP default.
        /// </summary>
        private string piggyBackInternalTemplate
        {
            get
            {
                if (piggyBackTmpt == null)
                {
                    piggyBackTmpt = $"PB{InternalLabelingConstants.IncrementalSequence}";
                }
                return piggyBackTmpt;
            }
            set
            {
                piggyBackTmpt = value;
            }
        }

        private ExpandedPlaneInfoSettings expandedInfoSettings = new ExpandedPlaneInfoSettings();

        /// <summary>
        /// The default constructor sets the explicit Sequence-based templates, so the lazy defaults
        /// apply only after a field is set to null.
        /// </summary>
        public PlaneLabelSettings()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// The base constructor also receives a null source, and a null source falls back to the
        /// defaults here.
        /// </summary>
        public PlaneLabelSettings(PlaneLabelSettings propsToCopy)
            : base(propsToCopy)
        {
            if (propsToCopy != null)
            {
                CeilingTemplate = propsToCopy.CeilingTemplate;
                PiggyBackTemplate = propsToCopy.PiggyBackTemplate;
                ExpandedInfoSettings = new ExpandedPlaneInfoSettings(propsToCopy.ExpandedInfoSettings);
            }
            else
            {
                InitializeDefaultValues();
            }
        }

        /// <summary>
        /// The base defaults run first so that the plane-specific symbol and templates overwrite
        /// them; for example, the main template becomes "RP" followed by the Sequence constant.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            base.InitializeDefaultValues();
            Symbol = LabelSymbol.None;
            Template = "RP" + InternalLabelingConstants.Sequence;
            CeilingTemplate = "CP" + InternalLabelingConstants.Sequence;
            PiggyBackTemplate = "PB" + InternalLabelingConstants.Sequence;
        }

        /// <summary>
        /// Called by the formatter during deserialization; it does not call
        /// InitializeDefaultValues, so a template absent from the data stays null and gets its lazy
        /// default on first read.
        /// </summary>
        private PlaneLabelSettings(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
            UpdateOldTemplate(info, context);
        }

        /// <summary>
        /// For each of the three keys that is present with a non-null value, the stored template is
        /// converted through InternalTokenMap and overwrites the value DataIn loaded; a missing or
        /// null key leaves the loaded value as is.
        /// </summary>
        protected override void UpdateOldTemplate(SerializationInfo info, StreamingContext context)
        {
            //when loading old files.
            if (info.Contains("tmpt"))
            {
                string oldTemplate = (string)info.GetValue("tmpt", typeof(string));
                if (oldTemplate != null)
                {
                    tmpt = InternalTokenHelper.ConvertToNewInternal(oldTemplate, InternalTokenMap);
                }
            }

            if (info.Contains("ceilingTmpt"))
            {
                string oldTemplate = (string)info.GetValue("ceilingTmpt", typeof(string));
                if (oldTemplate != null)
                {
                    ceilingTmpt = InternalTokenHelper.ConvertToNewInternal(oldTemplate, InternalTokenMap);
                }
            }

            if (info.Contains("piggyBackTmpt"))
            {
                var oldTemplate = (string)info.GetValue("piggyBackTmpt", typeof(string));
                if (oldTemplate != null)
                {
                    piggyBackTmpt = InternalTokenHelper.ConvertToNewInternal(oldTemplate, InternalTokenMap);
                }
            }
        }
    }
}
