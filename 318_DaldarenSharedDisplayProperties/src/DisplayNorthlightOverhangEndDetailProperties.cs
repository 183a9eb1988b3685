#region using directives

using System;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using LormeNix.ModeledTruss.Details;
using Daldaren.LocalizedStrings;

#endregion

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// This class contains display properties for a northlight end overhang.  This is a typical end detail
    /// that has a vertical offset and plumb angle just like the plumb overhang does, however it doesn't
    /// have the additional user selectable offset points nor heel reduction distances.  This is done
    /// to simplify the interface for use during northlight construction.  The underlying engineering
    /// model is the same as the plumb cut, with offsets set internally.
    /// </summary>
    [Serializable]
    public class DisplayNorthlightOverhangEndDetailProperties : DisplayOverhangEndDetailProperties, IDisplayRoofTrussDetailProperty, IRoofOverhangEndData, IRoofEndDetailData, ITrussDetailData
    {
        /// <summary>
        /// The contained northlight overhang properties.
        /// </summary>
        [Browsable(false)]
        public NorthlightOverhangEndDetailProperties ContainedProperties
        {
            get { return containedProperties as NorthlightOverhangEndDetailProperties; }
            set { containedProperties = value; }
        }

        private Strings.ID categoryName = Strings.ID.DisplayRoofTrussNorthlightOverhangEnd;

        public DisplayNorthlightOverhangEndDetailProperties()
        {
            ContainedProperties = new NorthlightOverhangEndDetailProperties();
        }

        public DisplayNorthlightOverhangEndDetailProperties(DisplayNorthlightOverhangEndDetailProperties dispProps)
            : base(dispProps)
        {
            // Replaces the properties set by the base copy with a northlight copy, so
            // ContainedProperties is not null for this type.
            ContainedProperties = new NorthlightOverhangEndDetailProperties(dispProps.ContainedProperties);
        }

        #region Constructors

        /// <summary>
        /// Only the base sets the contained properties here; if it stores a plain overhang,
        /// ContainedProperties returns null because the cast fails.
        /// </summary>
        public DisplayNorthlightOverhangEndDetailProperties(OverhangEndDetailProperties props)
            : base(props)
        { }

        public DisplayNorthlightOverhangEndDetailProperties(NorthlightOverhangEndDetailProperties props)
            : base(props)
        {
            ContainedProperties = new NorthlightOverhangEndDetailProperties(props);
        }

        public DisplayNorthlightOverhangEndDetailProperties(NorthlightOverhangEndDetailProperties props, Strings.ID categoryName, int categorySortHint)
            : base(props, categoryName, categorySortHint)
        {
            this.categoryName = categoryName;
            ContainedProperties = new NorthlightOverhangEndDetailProperties(props);
        }

        public DisplayNorthlightOverhangEndDetailProperties(NorthlightOverhangEndDetailProperties props, int categorySortHint, Strings.ID variablesCategoryName, int variablesSortHint)
            : base(new OverhangEndDetailProperties(props), categorySortHint, variablesCategoryName, variablesSortHint)
        {
            ContainedProperties = new NorthlightOverhangEndDetailProperties(props);
        }

        #endregion

        [Browsable(false)]
        public override Guid SettingsID
        {
            get { return RuntimeSettingTypeIDs.RoofTrussNorthlightOverhangEndDetailPropertiesID; }
        }

        /// <summary>
        /// Gets the category name
        /// </summary>
        public override Strings.ID CategoryName
        {
            get { return categoryName; }
        }

        /// <summary>
        /// Get the properties object.
        /// </summary>
        /// <returns>Contained base properties.</returns>
        [Browsable(false)]
        public override PropertiesBase GetBaseProperties()
        {
            // Pending variable changes are applied before the properties are handed out, so
            // callers see current values.
            HandleVariableValueChange();
            return ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get
            {
                return Strings.Text(Strings.ID.DisplayRoofTrussNorthlightOverhangEnd);
            }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get
            {
                return Strings.Text(Strings.ID.DisplayRoofTrussNorthlightOverhangEnd);
            }
        }
    }
}
