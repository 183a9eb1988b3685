/*
 * Holds a bottom chord end detail, namely its end detail type and end vertical offset, and shows
 * it in a property grid. BottomChordEndDetailProperties is the serializable model. Whether auto
 * leg down is allowed is derived from the type and is recomputed whenever the type is set, copied
 * or deserialized. DisplayRoofBottomChordEndDetailProperties wraps its own copy of that model and
 * exposes the type as a picker and the offset as a distance. It implements IRoofBottomChordEndData
 * by mapping its enum onto the roof enum and converting internal distances to suite units, taking
 * the ledger pocket offset from SetLedgerInfo.
 */
namespace Daldaren.Shared.DisplayProperties {
	using System;
	using LormeNix.DisplayProperties;
	using LormeNix.ModeledTruss.Details;
	
	using Daldaren.Geometry;
	using Daldaren.LocalizedStrings;
	using LormeNix.Settings;
	using System.ComponentModel;
    using Daldaren.Shared;
	[Serializable()]
	public class BottomChordEndDetailProperties : EndDetailPropertiesBase {
		/// <summary>
		/// allowsAutoLegDown is not serialized. It is false only for the None type.
		/// </summary>
		BottomChordEndDetailTypes endDetailType; [NonSerialized] bool allowsAutoLegDown;
		public BottomChordEndDetailTypes EndDetailType{
			get {return this.endDetailType;}
			// Setting the type through this property keeps allowsAutoLegDown in step with it.
			set {this.endDetailType = value; this.SetAllowsAutoLegDown();}
		}
		public override bool IsCustomDetail {get {return this.endDetailType == BottomChordEndDetailTypes.Custom;}}
		public override bool IsLegDown {get {return this.endDetailType == BottomChordEndDetailTypes.LegDown;}}
		public bool IsLedgerPocket {get {return this.endDetailType == BottomChordEndDetailTypes.LedgerPocket;}}
		public override bool AllowsAutoLegDown{get {return this.allowsAutoLegDown;}}

		/// <summary>
		/// Always succeeds by switching the type to LegDown, which also allows auto leg down.
		/// </summary>
		public override bool SetLegDown() {
			EndDetailType = BottomChordEndDetailTypes.LegDown;
			return true;
		}
		
		float endVerticalOffset; 
		public float EndVerticalOffset {
			get {return this.endVerticalOffset;}
			set {this.endVerticalOffset = value;}
		}
		public override LormeNix.ModeledTruss.CustomDetailCondition DetailConditionType { get {return LormeNix.ModeledTruss.CustomDetailCondition.BottomChordEnd;}}
		
		/// <summary>
		/// Defaults to CutOut with a zero offset, and auto leg down is allowed.
		/// </summary>
		public BottomChordEndDetailProperties():base() {
			this.endDetailType = BottomChordEndDetailTypes.CutOut;
			this.endVerticalOffset = 0f;
			this.allowsAutoLegDown = true;
		}
		
		public BottomChordEndDetailProperties(BottomChordEndDetailProperties src):base((EndDetailPropertiesBase)src) {
			this.endDetailType = src.endDetailType;
			this.endVerticalOffset = src.endVerticalOffset;
			this.allowsAutoLegDown = src.allowsAutoLegDown;
		}
		
		/// <summary>
		/// The data's enum value is cast by its numeric value. The offset is read as inches and
		/// converted to internal units.
		/// </summary>
		public BottomChordEndDetailProperties(LormeNix.ModeledTruss.Details.IRoofBottomChordEndData detailData):base((LormeNix.ModeledTruss.Details.IRoofEndDetailData)detailData) { 
			this.endDetailType      = (BottomChordEndDetailTypes)detailData.BottomChordEndDetailType;
			this.endVerticalOffset  = UnitsFactory.DefaultInstance.DistanceToInternal(detailData.EndVerticalOffset,Daldaren.Shared.Units.LengthUnits.Inches);
			this.SetAllowsAutoLegDown();
		}
		
		/// <summary>
		/// The settings values are copied as they are, with no unit conversion.
		/// </summary>
		public BottomChordEndDetailProperties(TrussTypeBottomChordEndDetailSettings settings):base((EndDetailSettingsBase)settings) {
			this.endDetailType       = settings.EndDetailType;
			this.endVerticalOffset   = settings.EndVerticalOffset;
			SetAllowsAutoLegDown();
		}
		
		void SetAllowsAutoLegDown() {
			switch (this.endDetailType) {
				case BottomChordEndDetailTypes.None: this.allowsAutoLegDown = false; break;
				default: this.allowsAutoLegDown = true; break;
			}
		}

		
        public override IRoofTrussDetailProperty Copy() {
            return new BottomChordEndDetailProperties(this);
        }
		#region Serialization
		/// <summary>
		/// A stored type that is not browsable under the current configuration falls back to None.
		/// allowsAutoLegDown is then rebuilt because it was not serialized.
		/// </summary>
		private BottomChordEndDetailProperties (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
				:base(info, context)  {
			if(!LormeNix.Utilities.EnumDataExtractor.IsBrowsableByConfigAttribute(this.EndDetailType)) {
				this.EndDetailType = BottomChordEndDetailTypes.None;
			}
			this.SetAllowsAutoLegDown();
		}
		
		public override void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) {
			base.GetObjectData (info, context); 
		}
		#endregion

        /// <summary>
        /// Equal only to another BottomChordEndDetailProperties with equal base values, the same
        /// type, and offsets within the distance tolerance. Any other object, including null, gives
        /// false.
        /// </summary>
        private protected override bool SameProperties(CustomizableDetailProperties other) {
			bool retVal = false;
			BottomChordEndDetailProperties o = other as BottomChordEndDetailProperties;
			if(o != null) {
				retVal =(base.SameProperties(o) && this.EndDetailType.Equals(o.EndDetailType) &&
					Daldaren.Shared.Units.EqualWithinTolerance(this.EndVerticalOffset, o.EndVerticalOffset, Daldaren.Shared.Units.Type.Distance));
			}
			return retVal;
		}
	}
	
	[Serializable()]
    public class DisplayRoofBottomChordEndDetailProperties : DisplayEndDetailPropertiesBase, IRoofBottomChordEndData, IDisplayLedgerDetailProperty, IDisplayRoofTrussDetailProperty {
		
		#region Construction
		public DisplayRoofBottomChordEndDetailProperties():base() { 
			this.containedProperties = new BottomChordEndDetailProperties();
		}
		/// <summary>
		/// Copies both the model and the bottom chord ledger offset.
		/// </summary>
		public DisplayRoofBottomChordEndDetailProperties(DisplayRoofBottomChordEndDetailProperties dispProps):base(){ 
			this.containedProperties = new BottomChordEndDetailProperties(dispProps.ContainedProperties);
			this.bcLedgerEntityOffset = dispProps.bcLedgerEntityOffset;
		}
		
		public DisplayRoofBottomChordEndDetailProperties(BottomChordEndDetailProperties props):base() { 
			this.containedProperties = new BottomChordEndDetailProperties(props);
		}
		#endregion
		[ Browsable(false)]
		public new BottomChordEndDetailProperties ContainedProperties {
			get { return this.containedProperties as BottomChordEndDetailProperties;  }
			set { this.containedProperties = value;}
		}
		[Browsable(false)]
		public override IRoofTrussDetailProperty ContainedDetailProperties {
			get { return (IRoofTrussDetailProperty) this.GetBaseProperties();}
		}

		float bcLedgerEntityOffset;
		/// <summary>
		/// Only the bottom chord offset is kept; tcLedgerEntityOffset is ignored.
		/// </summary>
		public void SetLedgerInfo(float tcLedgerEntityOffset, float bcLedgerEntityOffset) {
			this.bcLedgerEntityOffset = bcLedgerEntityOffset;
		}

		[Browsable(false)]
		public override bool DisplayLegDownProps {
			get{ return  this.ContainedProperties.EndDetailType == BottomChordEndDetailTypes.LegDown;}
		}
		[Browsable(false)]
		public override Strings.ID CategoryName { get{ return Strings.ID.DisplayRoofTopChordDetailProperties_Name;}}

		int categorySortHint = 1;
		[Browsable(false)]
		public override int CategorySortHint { 
			get{ return this.categorySortHint;}
			set{ this.categorySortHint = value;}
		}
		
		[DynamicCategorySortHint("CategoryName","CategorySortHint")]
		[SortHint(0)]
		[LocDisplayName(Strings.ID.DisplayRoofBottomChordEndDetailProperties_BearingEndDetail)]
		[LocDescription(Strings.ID.DisplayRoofBottomChordEndDetailProperties_BearingEndDetailDesc)]
		[RefreshProperties(RefreshProperties.All)]
		public EnumPicker DisplayBottomChordEndDetail{
			get {return this.DetailTypePicker(this.ContainedProperties.EndDetailType);} 
			// CurrentData is cast straight to the enum. Any type other than LegDown clears the leg
			// down settings, and the custom detail change is raised after every set.
			set {
				this.ContainedProperties.EndDetailType = (BottomChordEndDetailTypes)((StringPicker)value).CurrentData; 
				if (this.ContainedProperties.EndDetailType != BottomChordEndDetailTypes.LegDown) {
					this.ClearLegDown();
				} 
				OnIsCustomDetailChange(null);
			}
		}
		[DynamicCategorySortHint("CategoryName","CategorySortHint")]
		[SortHint(10)]
		[LocDisplayName(Strings.ID.DisplayRoofBottomChordEndDetailProperties_Equaldist)]
		[LocDescription(Strings.ID.DisplayRoofBottomChordEndDetailProperties_EqualdistDesc)]
		public Distance DisplayEndVerticalOffsetDistance {
			// The offset can be edited from 0 up to 10 feet in internal units.
			get { return new Distance(this.ContainedProperties.EndVerticalOffset, 0f ,UnitsFactory.DefaultInstance.DistanceToInternal(10f, Daldaren.Shared.Units.LengthUnits.Feet));}
			set {this.ContainedProperties.EndVerticalOffset = value.Value;}
		}
        
        [ Browsable(false)]
        public override string DisplayPropertyName {
			get {return Strings.Text(Strings.ID.DisplayRoofTopChordDetailProperties_Name);}
        }

        [ Browsable(false)]
        public override string DisplayPropertyTypeName {
			get {return Strings.Text(Strings.ID.DisplayRoofTopChordDetailProperties_Name);}	
        }
		
		[Browsable(false)]
		public override PropertiesBase GetBaseProperties() {
			return ContainedProperties;
		}
        public override SettingCategory SettingDefaultCategory { 
            get { 
                return DefaultSettingCategories.RoofTrussDetail;
            }
        }

		#region IRoofBottomChordEndData Members
		//IRoofBottomChordEndData Members
		RoofBottomChordEndDetailTypes LormeNix.ModeledTruss.Details.IRoofBottomChordEndData.BottomChordEndDetailType {
			// Translates between the two enums: CutOut maps to CutBack and LedgerPocket maps to
			// Pocket. Custom, and any type not listed, reports None.
			get {
				switch (this.ContainedProperties.EndDetailType) {
					case	BottomChordEndDetailTypes.None:			return RoofBottomChordEndDetailTypes.None; 
					case	BottomChordEndDetailTypes.CutOut:		return RoofBottomChordEndDetailTypes.CutBack;
					case	BottomChordEndDetailTypes.LedgerPocket:	return RoofBottomChordEndDetailTypes.Pocket;
					case	BottomChordEndDetailTypes.LegDown:		return RoofBottomChordEndDetailTypes.LegDown;
					default: return RoofBottomChordEndDetailTypes.None;
				}
			}
		}
		
		float LormeNix.ModeledTruss.Details.IRoofBottomChordEndData.BottomChordLedgerPocketOffset { 
			// Nonzero only for a ledger pocket. For example, a LedgerPocket end returns the
			// SetLedgerInfo offset in suite units, while a CutOut end returns 0.
			get {
				if (this.ContainedProperties.EndDetailType == BottomChordEndDetailTypes.LedgerPocket) {
					return UnitsFactory.DefaultInstance.DistanceToSuite(this.bcLedgerEntityOffset);
				} else {
					return 0f;
				}
			}
		}
		
		/// <summary>
		/// Converts the stored internal offset to suite units for users of the interface.
		/// </summary>
		float LormeNix.ModeledTruss.Details.IRoofBottomChordEndData.EndVerticalOffset   { 
			get { return UnitsFactory.DefaultInstance.DistanceToSuite(this.ContainedProperties.EndVerticalOffset);}
		}
		
		bool LormeNix.ModeledTruss.Details.IRoofBottomChordEndData.TrimBottomChordToEndVertical { 
			get { return this.TrimBCToEVForLegdown;}
		}
		
		#endregion
        #region SettingsID 
        [Browsable(false)]
        public override System.Guid SettingsID{
            // Returns the same fixed identifier on every read.
            get { return new System.Guid("CE3CA87B-4BB8-40e7-AFA5-B8BFC07CFADF"); }
        }
        #endregion
	}
}
