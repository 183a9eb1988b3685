/*
 * Holds the overhang end settings for one truss end, which are an end detail type and a vertical
 * offset, and the abstract display wrapper that shows them in a property grid. The settings class
 * starts out as Plumb, copies itself through its copy constructor, and counts two instances as
 * equal when the base state, the type and the offset (within distance tolerance) all match. The
 * display base always gives its base class a freshly built settings object, so it never shares the
 * caller's instance. Through ShouldDisplayVerticalOffset it hides the offset unless the end detail
 * type uses one.
 */
using System;
using System.ComponentModel;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using Daldaren.LocalizedStrings;
using Daldaren.Shared.Data;
using Daldaren.Serialization;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Daldaren.Shared.DisplayProperties;
using LormeNix.ModeledTruss;
using LormeNix.Settings;
using LormeNix.ModeledTruss.Interface;
using LormeNix.EntityTypes;


namespace Daldaren.Shared.DisplayProperties
{
    [Serializable]
    public class OverHangEndDetailSettings : CustomizableDetailSettings, IEndDetailSettings
                        , Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable
    {
        #region Attributes

        /// <summary>
        /// Which end shape applies; Custom switches the detail into customizable mode through
        /// IsCustomDetail.
        /// </summary>
        private OverhangEndDetailTypes _endDetailType;
        private float _verticalOffset;
        #endregion

        #region Accessor

        public OverhangEndDetailTypes EndDetailType
        {
            get { return _endDetailType; }
            set { _endDetailType = value; }
        }
        public float VerticalOffset
        {
            get { return _verticalOffset; }
            set { _verticalOffset = value; }
        }
        /// <summary>
        /// True only for Custom; every other end detail type counts as standard.
        /// </summary>
        public override bool IsCustomDetail { get { return (EndDetailType == OverhangEndDetailTypes.Custom); } }

        /// <summary>
        ///Not used  for OverhangEndDetailSchema
        /// </summary>
        public override CustomDetailCondition DetailConditionType { get { return CustomDetailCondition.Undefined; } }

        #endregion


        /// <summary>
        /// Resets only the end type; _verticalOffset keeps its field default of 0 when this runs
        /// from the parameterless constructor.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            _endDetailType = OverhangEndDetailTypes.Plumb;
        }
        #region Constructors

        public OverHangEndDetailSettings()
        {
            InitializeDefaultValues();
        }

        /// <summary>
        /// The base copies the shared customizable state first, then the two local fields are
        /// copied by value.
        /// </summary>
        public OverHangEndDetailSettings(OverHangEndDetailSettings src) 
            : base(src)
        {
            _endDetailType = src.EndDetailType;
            _verticalOffset = src.VerticalOffset;
        }

        #endregion


        #region serialization methods

        /// <summary>
        /// Deserialization is handed wholly to the base constructor, and GetObjectData below
        /// likewise writes only through the base.
        /// </summary>
        protected OverHangEndDetailSettings(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        } 

        #endregion

        #region IRoofTrussDetailProperty Members

        /// <summary>
        /// Builds the copy through the copy constructor, so both local fields and the base state
        /// come across.
        /// </summary>
        public override IRoofTrussDetailProperty Copy()
        {
            return new OverHangEndDetailSettings(this);
        }

        /// <summary>
        /// Returns false when other is null or of an unrelated type. The offset is compared within
        /// the distance tolerance rather than by exact float equality, so a tiny rounding
        /// difference still counts as the same.
        /// </summary>
        private protected override bool SameProperties(CustomizableDetailSettings other)
        {
            OverHangEndDetailSettings p = other as OverHangEndDetailSettings;
            if (p == null)
                return false;
            else
                return base.SameProperties(p)
                    && EndDetailType == p.EndDetailType
                    && Shared.Units.EqualWithinTolerance(VerticalOffset, p.VerticalOffset, Shared.Units.Type.Distance)
                    ;
        }


        #endregion
    }


    /// <summary>
    /// Abstract display wrapper; concrete subclasses supply the category name and sort hint, which
    /// depend on the entity subtype being shown.
    /// </summary>
    [Serializable]
    public abstract class DisplayOverhangEndDetailSettingsBase : DisplayCustomizableDetailSettings
    {
        #region Locals

        /// <summary>
        /// Empty hook; subclasses override it to push an edited settings object up to their parent
        /// manager.
        /// </summary>
        public virtual void UpdateLocalProperties(PropertiesBase settings)
        {
        }

        #endregion

        #region Accessors

        [Browsable(false)]
        public OverHangEndDetailSettings ContainedProperties
        {
            // The as-cast returns null if the wrapped object is not OverHangEndDetailSettings, so
            // callers dereference it at their own risk.
            get { return _containedProperties as OverHangEndDetailSettings; }
            set
            {
                _containedProperties = value;
            }
        }
        #endregion

        #region Constructors

        public DisplayOverhangEndDetailSettingsBase()
            : base(new OverHangEndDetailSettings())
        {
        }

        /// <summary>
        /// Deep-copies the source's settings rather than sharing them.
        /// </summary>
        public DisplayOverhangEndDetailSettingsBase(DisplayOverhangEndDetailSettingsBase dispProps)
            : base(new OverHangEndDetailSettings(dispProps.ContainedProperties))
        {
        }

        /// <summary>
        /// Builds a new instance of the Northlight subtype, so the wrapped object keeps its derived
        /// type for later casts.
        /// </summary>
        public DisplayOverhangEndDetailSettingsBase(TrussTypeNorthlightOverhangEndDetailSettings props)
            : base(new TrussTypeNorthlightOverhangEndDetailSettings(props))
        {
        }

        public DisplayOverhangEndDetailSettingsBase(TrussTypeOverhangEndDetailSettings props)
            : base(new TrussTypeOverhangEndDetailSettings(props))
        {
        }

        #endregion

        #region expections to default settings with enable/disable behaviour:

        //  CategoryName, and CategorySortHint are handled by our concrete subclasses since these can be dynamic based
        //  on the entity/subtype group we are working within.

        //  Vertical offset is only enabled for an End_Detail_Type being DoubleCut or SquareIn...
        [Browsable(false)]
        public bool ShouldDisplayVerticalOffset { 
            // For example, Plumb gives false and the offset row stays hidden; DoubleCut gives
            // true. This is read by the DynamicBrowsable attribute on DisplayVerticalOffset.
            get{return ContainedProperties.EndDetailType==OverhangEndDetailTypes.DoubleCut
                                    ||ContainedProperties.EndDetailType==OverhangEndDetailTypes.SquareIn;} }


        #endregion

        #region Display Properties

        /// <summary>
        /// The name is padded using CategorySortHint, so the same label sorts in step with its
        /// category.
        /// </summary>
        [Browsable(false)]
        public string OverhangEndDetailDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.Settings_RoofTrussOverhangEndDetail_DisplayPropertyName, this.CategorySortHint) ; } }

        [Browsable(false)]
        public string VerticalOffsetDisplayName { get { return RoofTrussDetailManagerSettings.PadDisplayName(Strings.ID.Settings_OverhangEndDetail_VerticalOffset, this.CategorySortHint); } }




        #endregion

        #region PropertiesBase /DisplayPropertiesBase overrides

        [Browsable(false)]
        public override string CategoryName
        {
            // Subclasses override this; each truss subtype's wrapper returns its subtype name
            // instead.
            get {return Strings.Text(Strings.ID.Settings_RoofTrussOverhangEndDetail_DisplayPropertyName);}
        }

        [Browsable(false)]
        public override LormeNix.DisplayProperties.PropertiesBase GetBaseProperties()
        {
            return this.ContainedProperties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return Strings.Text(Strings.ID.Settings_RoofTrussOverhangEndDetail_DisplayPropertyName);}
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.Settings_RoofTrussOverhangEndDetail_DisplayPropertyName); }
        }

        [Browsable(false)]
        public override bool Browsable
        {
            // Passes straight through to the base implementation.
            get{ return base.Browsable;}
            set{ base.Browsable=value;}
        }


        #endregion

        #region  ISettingsConsumer Members

        public override SettingCategory SettingDefaultCategory
        {
            // Places these settings under the roof truss detail defaults category.
            get { return DefaultSettingCategories.RoofTrussDetail; }
        }

        #endregion

    }

}
