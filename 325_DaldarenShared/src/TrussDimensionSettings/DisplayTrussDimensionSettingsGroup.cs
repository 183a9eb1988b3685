using System;
using System.Collections.Generic;
using System.ComponentModel;

using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.TrussDimensionSettings;
using Daldaren.Security;
using Daldaren.Interfaces;
using System.Linq;
namespace Daldaren.Shared.TrussDimensionSettings
{
    /// <summary>
    /// Class to take a TrussDimensionSettingsPicker class and attach it to the DisplayProperties mechanism of the system.
    /// </summary>
    /// <remarks>
    ///      Must derive from CompositeDisplayProperties to make use of framework we have set up.
    ///      The composite display properties class has a built in collection to carry the sub level pickers
    ///      and enum pickers which allow the dynamic changing as different options are set.
    /// </remarks>
    public class DisplayTrussDimensionSettingsGroup : CompositeDisplayProperties, IDisplaySavablePropertiesTemplate
    {
        #region Properties
        /// <summary>
        /// Container that this class is implementing DisplayProperties against.
        /// </summary>
        [Browsable(false)]
        public TrussDimensionSettingsGroup ContainedProperties
        {
            get { return this._containedProperties; }
            set { this._containedProperties = value; }
        }

        [Browsable(false)]
        public List<string> PossibleSchemes
        {
            get { return this._possibleSchemes; }
            set { this._possibleSchemes = value; }
        }

        [Browsable(false)]
        public string MatchedScheme
        {
            get { return this._matchedScheme; }
            set { this._matchedScheme = value; }
        }

        [Browsable(false)]
        public bool UserSchemeChanged
        {
            get { return this._userSchemeChanged; }
        }

        #endregion

        /// <summary>
        /// Filled by the caller; an empty list leaves only the "Select" entry in DisplaySchemes.
        /// </summary>
        private List<string> _possibleSchemes = new List<string>();

        #region Ctors

        public DisplayTrussDimensionSettingsGroup()
        {
            this._containedProperties = new TrussDimensionSettingsGroup();
            this.RefreshCompositeDisplayProperties();
        }

        public DisplayTrussDimensionSettingsGroup(TrussDimensionSettingsGroup settings)
        {
            if (settings == null)
            {
                throw new System.ArgumentNullException("settings");
            }

            // Edits apply to a copy; GetBaseProperties copies again, so callers never share the
            // instance shown in the grid.
            this._containedProperties = new TrussDimensionSettingsGroup(settings);
    
            this.RefreshCompositeDisplayProperties();
        }
        #endregion

        #region Abstract Members

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.TrussDimensionGroup); }
        }

        /// <summary>
        /// Display name of the container in the grid.
        /// </summary>
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return this.ContainedProperties.TrussFamilyName; }
        }

        /// <summary>
        /// Stamp out a copy of our display class
        /// </summary>
        /// <returns></returns>
        public override PropertiesBase GetBaseProperties()
        {
            
            return new TrussDimensionSettingsGroup(this.ContainedProperties);
        }

        public override System.Drawing.Image GetDisplayImage()
        {
            return ImageArchiveCustom.GetCommonImage("dimension.inputSingleDimension.ico");
        }

        /// <summary>
        /// Property is called anytime when we show this to the user
        /// </summary>
        /// <remarks>
        /// We need to refresh our display state if this property setter
        /// is called.
        /// </remarks>
 
        public override bool ViewedAsProperties
        {
            get
            {
                return base.ViewedAsProperties;
            }
            set
            {
                base.ViewedAsProperties = value;
                // Refresh our system from our border object
                this.RefreshCompositeDisplayProperties();
            }
        }
        #endregion

        #region Composite Property Update Methods

        /// <summary>
        /// Property to give us a browsable setting depending upon the report drawing type
        /// to allow the Unique to this truss to be shown
        /// </summary>
        /// <remarks>
        /// The property is a shared library between several classes, this is the specific
        /// implementation we need for the truss dimensioning. This basically checks
        /// the Active report drawing type and this property is basically to insure that 
        /// this group setting for a truss is not marked as unique if it is being shown in different
        /// states through a different dimensioner.
        /// </remarks>
        private bool EngineeringReportIsUniqueBrowsable
        {
            // Outside the engineering report this is the same as ViewedAsProperties; for
            // engineering it also needs a professional license.
            get
            {
                // using viewed as property because the dynamic browsable attribute does not update itself. So we piggy back 
                // on this attributes browsable setting since it is on at all times, and add security.
                
                bool retValue = this.ViewedAsProperties;

                // If the group is of type engineering and we are professional, show it. Default to don't show this property
                // unless the user wants to edit it.
                if (this.ContainedProperties.ActiveReportType == ReportDrawingType.Engineering)
                {
                    retValue = SecurityChecker.IsProfessional && this.ViewedAsProperties;
                }
                return retValue;
            }
        }

        /// <summary>
        /// Engineering is offered only to professional users; a group already set to Engineering
        /// still shows that value.
        /// </summary>
        private Enum[] GetValidReportTypes
        {
            get
            {
                List<Enum> reportTypes = new List<Enum>()
                    {
                        ReportDrawingType.Elevation,
                        ReportDrawingType.Shop,
                        ReportDrawingType.Estimating,
                        ReportDrawingType.Other
                    };
                if (SecurityChecker.IsProfessional)
                {
                    reportTypes.Add(ReportDrawingType.Engineering);
                }
                return reportTypes.ToArray();
            }
        }
        #endregion

        #region Exposed Work Methods

        /// <summary>
        /// All the composite child properties of the group setting class
        /// need to be refreshed when one of the pickers(enum pickers) change their
        /// selected indexes, causing a refresh of the properties grid
        /// on the client.
        /// </summary>
        /// <remarks>
        ///     Changing the report drawing type should either add or remove
        ///     a display composite for the dimension settings out to the property grid(display).
        /// </remarks>
        [RefreshProperties(RefreshProperties.All)]
        [CategorySortHint(Strings.ID.TrussSchemes, 0)]
        [SortHint(0)]
        [LocDisplayName(Strings.ID.UseExistingScheme)]
        [LocDescription(Strings.ID.SelectAExistingScheme)]
        [DynamicBrowsable("ViewedAsProperties")]
        public StringPicker DisplaySchemes
        {
            get
            {
                List<string> schemes = new List<string>(_possibleSchemes);

                // A scheme matched or picked in this session takes priority over the one stored in
                // the group.
                var selected = _matchedScheme ?? ContainedProperties.SchemeUsed;

                // When the current scheme is not among the possible ones, a "Select" entry is
                // added at the top and chosen, so the picker never points at a missing item.
                if (!schemes.Contains(selected))
                {
                    selected = Strings.Text(Strings.ID.Select);
                    schemes.Insert(0, selected);
                }

                return new StringPicker(schemes, selected);
            }

            set
            {
                StringPicker picker = ((StringPicker)value);

                string selection = picker.CurrentData as string;

                // Picking "Select" stores that text as the scheme.
                this.ContainedProperties.SchemeUsed = selection;

                _matchedScheme = selection; // negate need to match until save time.

                _userSchemeChanged = true;
            }
        }

        /// <summary>
        /// The active report drawing type for this group.
        /// </summary>
        [CategorySortHint(Strings.ID.ReportSettings, 5)]
        [LocDisplayName(Strings.ID.ActiveReportType)]
        [LocDescription(Strings.ID.ActiveReportType_Desc)]
        [SortHint(10)]
        [RefreshProperties(RefreshProperties.All)]
        public EnumPicker DisplayActiveReportDrawingType
        {
            get
            {
                // EnumPicker limits the choices to GetValidReportTypes, so non-professional users
                // cannot choose Engineering.
                return new EnumPicker(this.ContainedProperties.ActiveReportType,this.GetValidReportTypes);
            }

            set
            {
                // The incoming value is cast to StringPicker even though the getter returns an
                // EnumPicker.
                this.ContainedProperties.ActiveReportType = (ReportDrawingType)((StringPicker)value).CurrentData;
                // Update report drawing type browsability etc.
                this.RefreshCompositeDisplayProperties();
            }
        }

        /// <summary>
        /// Property to allow the end user to make this group unique to this truss.
        /// </summary>
        /// <remarks>
        /// If selected the majority of the work will be done on the client side, mainly
        /// this class will just check and make sure that the other status of the other groups
        /// as well as this group are at the correct settings as selected by the user.
        /// </remarks>
        [CategorySortHint(Strings.ID.ReportSettings, 5)]
        [LocDisplayName(Strings.ID.UniqueToTruss)]
        [LocDescription(Strings.ID.UniqueToReport_Desc)]
        [DynamicBrowsable("EngineeringReportIsUniqueBrowsable")]    // See property implementation
        [RefreshProperties(RefreshProperties.All)]
        [SortHint(20)]
        public YesNo DisplayUniqueToTruss
        {
            get
            {
                return new YesNo(this.ContainedProperties.UniqueToTruss);
            }

            set
            {
                // Setting this to yes also replaces SchemeUsed through the group's setter.
                this.ContainedProperties.UniqueToTruss = value.Value;
                this.RefreshCompositeDisplayProperties();
            }
        }

        /// <summary>
        /// Method to refresh the display truss dimension settings for the active report drawing type.
        /// </summary>
        public void RefreshCompositeDisplayProperties()
        {
            // Cleared first so only the active report type's settings remain on display.
            this.CompositeProperties.Clear();

            // We don't show display able or thumbnails if its designated as unique.
            bool showAsSettings = !this.ContainedProperties.UniqueToTruss && this.ViewedAsProperties;

            // A report type outside the five cases leaves the composite empty.
            switch (this.ContainedProperties.ActiveReportType)
            {
                case ReportDrawingType.Elevation:
                    this.CompositeProperties.Add(new DisplayTrussDimensionSettings(this.ContainedProperties.Elevation,showAsSettings));
                    break;

                case ReportDrawingType.Engineering:
                    this.CompositeProperties.Add(new DisplayTrussDimensionSettings(this.ContainedProperties.Engineering, showAsSettings));
                    break;

                case ReportDrawingType.Shop:
                    this.CompositeProperties.Add(new DisplayTrussDimensionSettings(this.ContainedProperties.Shop, showAsSettings));
                    break;

                case ReportDrawingType.Estimating:
                    this.CompositeProperties.Add(new DisplayTrussDimensionSettings(this.ContainedProperties.Estimating, showAsSettings));
                    break;

                case ReportDrawingType.Other:
                    this.CompositeProperties.Add(new DisplayTrussDimensionSettings(this.ContainedProperties.Other, showAsSettings));  
                    break;
            }
        }

        #endregion

        #region Private Members
        private TrussDimensionSettingsGroup _containedProperties;
        private string _matchedScheme;
        private bool _userSchemeChanged;
        #endregion
    }
}
