/*
 * Presents plane label settings in a property grid: each property wraps a field of the contained
 * PlaneLabelSettings in an editor type (template builder, yes/no or font picker) and writes the
 * edited value back. Templates go through a token collection built for this object, which converts
 * between the tokens the user edits and the internal tokens that are stored. ExternalTokenMap
 * extends the base token map with plane-specific tokens. The plane-notes options are shown only
 * while CreatePlaneNotes is on, and that property's refresh attribute makes the grid check this
 * again after each change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using OPStrings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// ContainedProps is expected to hold a PlaneLabelSettings; both constructors ensure this, and
    /// the PlaneLabelSettings property casts with as and yields null otherwise.
    /// </summary>
    [Serializable]
    public class DisplayPlaneLabelSettings : DisplayLabelSettingsBase
    {

        /// <summary>
        /// Shared by every plane-notes property so that they all carry the same category ordering
        /// value.
        /// </summary>
        private const int PLANE_INFO_CATEGORY_SORT_HINT = 50;

        /// <summary>
        /// The getter wraps the stored main template in a fresh token collection, and the setter
        /// converts the edited template back to internal form before storing it.
        /// </summary>
        [SortHint(2)]
        [CategorySortHint((OPStrings.ID)4558, 10)]
        [LocDisplayName((OPStrings.ID)13948)]
        public override DisplayLabelTemplateBuilder DisplayTemplate
        {
            get
            {
                return new DisplayLabelTemplateBuilder(ContainedProps.Template, LabelTemplateTokenCollectionFactory.NewInstance(this));
            }
            set
            {
                ContainedProps.Template = LabelTemplateTokenCollectionFactory.NewInstance(this).ConvertToInternal(value.Template);
            }
        }

        /// <summary>
        /// The ceiling template makes the same external-to-internal round trip as DisplayTemplate.
        /// </summary>
        [SortHint(3)]
        [CategorySortHint((OPStrings.ID)4558, 10)]
        [LocDisplayName((OPStrings.ID)13946)]
        [LocDescription((OPStrings.ID)13947)]
        public DisplayLabelTemplateBuilder CeilingTemplate
        {
            get
            {
                return new DisplayLabelTemplateBuilder(PlaneLabelSettings.CeilingTemplate, LabelTemplateTokenCollectionFactory.NewInstance(this));
            }
            set
            {
                PlaneLabelSettings.CeilingTemplate = LabelTemplateTokenCollectionFactory.NewInstance(this).ConvertToInternal(value.Template);
            }
        }

        /// <summary>
        /// The piggy-back template makes the same round trip, stored on PlaneLabelSettings.
        /// </summary>
        [SortHint(4)]
        [CategorySortHint((OPStrings.ID)4558, 10)]
        [LocDisplayName((OPStrings.ID)2341)]
        public DisplayLabelTemplateBuilder PiggyBackTemplate
        {
            get
            {
                return new DisplayLabelTemplateBuilder(PlaneLabelSettings.PiggyBackTemplate, LabelTemplateTokenCollectionFactory.NewInstance(this));
            }
            set
            {
                PlaneLabelSettings.PiggyBackTemplate = LabelTemplateTokenCollectionFactory.NewInstance(this).ConvertToInternal(value.Template);
            }
        }

        /// <summary>
        /// Named by the DynamicBrowsable attributes below, so every plane-notes option is hidden
        /// while plane notes are off.
        /// </summary>
        private bool BrowseableCreatePlaneNotes => PlaneLabelSettings.ExpandedInfoSettings.CreatePlaneNotes;

        /// <summary>
        /// RefreshProperties.All makes the grid query all properties again after a toggle, which is
        /// what shows or hides the dependent options.
        /// </summary>
        [SortHint(5)]
        [CategorySortHint((OPStrings.ID)13964, PLANE_INFO_CATEGORY_SORT_HINT)]
        [LocDisplayName((OPStrings.ID)13949)]
        [LocDescription((OPStrings.ID)13950)]
        [RefreshProperties(RefreshProperties.All)]
        public YesNo CreatePlaneNotes
        {
            get { return new YesNo(PlaneLabelSettings.ExpandedInfoSettings.CreatePlaneNotes); }
            set { PlaneLabelSettings.ExpandedInfoSettings.CreatePlaneNotes = (bool)value; }
        }

        /// <summary>
        /// Each YesNo option wraps the stored bool on read, is cast back to bool on write, and is
        /// indented one level below CreatePlaneNotes.
        /// </summary>
        [SortHint(10)]
        [DynamicBrowsable("BrowseableCreatePlaneNotes")]
        [CategorySortHint((OPStrings.ID)13964, PLANE_INFO_CATEGORY_SORT_HINT)]
        [LocDisplayName((OPStrings.ID)13965)]
        [LocDescription((OPStrings.ID)13951)]
        [DisplayNameIndent(1)]
        public YesNo IncludePlanLabel
        {
            get { return new YesNo(PlaneLabelSettings.ExpandedInfoSettings.IncludePlanLabel); }
            set { PlaneLabelSettings.ExpandedInfoSettings.IncludePlanLabel = (bool)value; }
        }

        [SortHint(15)]
        [DynamicBrowsable("BrowseableCreatePlaneNotes")]
        [CategorySortHint((OPStrings.ID)13964, PLANE_INFO_CATEGORY_SORT_HINT)]
        [LocDisplayName((OPStrings.ID)13966)]
        [LocDescription((OPStrings.ID)13952)]
        [DisplayNameIndent(1)]
        public YesNo IncludeMaterial
        {
            get { return new YesNo(PlaneLabelSettings.ExpandedInfoSettings.IncludeMaterial); }
            set { PlaneLabelSettings.ExpandedInfoSettings.IncludeMaterial = (bool)value; }
        }

        [SortHint(20)]
        [DynamicBrowsable("BrowseableCreatePlaneNotes")]
        [CategorySortHint((OPStrings.ID)13964, PLANE_INFO_CATEGORY_SORT_HINT)]
        [LocDisplayName((OPStrings.ID)13967)]
        [LocDescription((OPStrings.ID)13953)]
        [DisplayNameIndent(1)]
        public YesNo IncludeSpacing
        {
            get { return new YesNo(PlaneLabelSettings.ExpandedInfoSettings.IncludeSpacing); }
            set { PlaneLabelSettings.ExpandedInfoSettings.IncludeSpacing = (bool)value; }
        }

        [SortHint(25)]
        [DynamicBrowsable("BrowseableCreatePlaneNotes")]
        [CategorySortHint((OPStrings.ID)13964, PLANE_INFO_CATEGORY_SORT_HINT)]
        [LocDisplayName((OPStrings.ID)13954)]
        [LocDescription((OPStrings.ID)13955)]
        [DisplayNameIndent(1)]
        public YesNo IncludeRoofPitch
        {
            get { return new YesNo(PlaneLabelSettings.ExpandedInfoSettings.IncludeRoofPitch); }
            set { PlaneLabelSettings.ExpandedInfoSettings.IncludeRoofPitch = (bool)value; }
        }

        /// <summary>
        /// Only the picker's Font is written back; nothing else from the picker is kept.
        /// </summary>
        [SortHint(30)]
        [DynamicBrowsable("BrowseableCreatePlaneNotes")]
        [CategorySortHint((OPStrings.ID)13964, PLANE_INFO_CATEGORY_SORT_HINT)]
        [LocDisplayName((OPStrings.ID)14187)]
        [LocDescription((OPStrings.ID)13968)]
        [DisplayNameIndent(1)]
        public OptiFontPicker FontMemberInfo
        {
            get => new OptiFontPicker(PlaneLabelSettings.ExpandedInfoSettings.Font);
            set => PlaneLabelSettings.ExpandedInfoSettings.Font = value.Font;
        }

        /// <summary>
        /// The PlaneLabelSettings default constructor fills in the RP, CP and PB templates.
        /// </summary>
        public DisplayPlaneLabelSettings()
        {
            ContainedProps = new PlaneLabelSettings();
        }

        /// <summary>
        /// The copy constructor takes the source's template strings and builds a new
        /// ExpandedPlaneInfoSettings from the source's expanded settings.
        /// </summary>
        public DisplayPlaneLabelSettings(PlaneLabelSettings settings)
        {
            ContainedProps = new PlaneLabelSettings(settings);
        }

        [Browsable(false)]
        public override LabelSettingCategory LabelCategory => LabelSettingCategory.Plane;

        /// <summary>
        /// Starts from the base map and adds seven plane tokens, each pairing an external constant
        /// and its localized label with an internal constant that the template builders convert to.
        /// </summary>
        [Browsable(false)]
        public override Dictionary<LabelTemplateToken, string> ExternalTokenMap
        {
            get
            {
                var tokenMap = base.ExternalTokenMap;
                tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Pitch, Strings.Text((OPStrings.ID)17899)), InternalLabelingConstants.Pitch);
                tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Heel, Strings.Text((OPStrings.ID)17901)), InternalLabelingConstants.Heel);
                tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Overhang, Strings.Text((OPStrings.ID)17903)), InternalLabelingConstants.Overhang);
                tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.Cantilever, Strings.Text((OPStrings.ID)17905)), InternalLabelingConstants.Cantilever);
                tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.ButtCutt, Strings.Text((OPStrings.ID)17907)), InternalLabelingConstants.ButtCutt);
                tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.MemberDepth, Strings.Text((OPStrings.ID)17909)), InternalLabelingConstants.MemberDepth);
                tokenMap.Add(new LabelTemplateToken(ExternalLabelingConstants.SeatCut, Strings.Text((OPStrings.ID)17911)), InternalLabelingConstants.SeatCut);
                return tokenMap;
            }
        }

        /// <summary>
        /// Every template string is accepted for plane labels.
        /// </summary>
        protected override bool IsLabelTemplateValid(string templateString)
        {
            return true;
        }

        public override Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage("planes.roofPlane.ico");
        }
        /// <summary>
        /// Returns the full runtime type name, so a subclass reports its own name.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return GetType().ToString();
            }
        }
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return Strings.Text((OPStrings.ID)13945);
            }
        }
        /// <summary>
        /// Returns the contained settings through the PlaneLabelSettings cast below.
        /// </summary>
        public override PropertiesBase GetBaseProperties()
        {
            return PlaneLabelSettings;
        }

        [Browsable(false)]
        public PlaneLabelSettings PlaneLabelSettings
        {
            get { return ContainedProps as PlaneLabelSettings; }
        }
    }
}
