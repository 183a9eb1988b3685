/*
 * Wraps a SectionCutProperties object so that a property grid can show and edit it. Each displayed
 * property reads and writes straight through to the wrapped object: enums are exchanged as
 * EnumPicker values and the font as an OptiFontPicker. Setters for depth and for the label, symbol
 * and font record that a change was made in the UserModifiedDepth and LabelModified flags.
 * ReadOnlyInputModeFlag, InEditMode and IsLabelAndSheetNumberSelected are named as strings in the
 * DynamicReadOnly and DynamicBrowsable attributes, and decide whether the input method can be
 * edited and whether the input method and sheet reference are shown.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using LormeNix.DisplayProperties;
using Daldaren.Shared;
using Daldaren.LocalizedStrings;
using LormeNix.Settings;
using Daldaren.PrecisionInput;



namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class DisplaySectionCutProperties : DisplayPropertiesBase, IJobSettings, IEngineeringResettableDisplayProperties
	{
		#region attributes
		/// <summary>
		/// The wrapped data that every displayed property delegates to; the constructors give this
		/// wrapper its own instance, but the ContainedProperties setter stores whatever reference
		/// it is given.
		/// </summary>
		private SectionCutProperties containedProperties;	
		/// <summary>
		/// Set to true only by the DisplaySectionCutDepth setter; nothing in this class sets it
		/// back to false.
		/// </summary>
		private bool userModifiedDepth = false;
		/// <summary>
		/// Named by the DynamicReadOnly attribute on DisplaySectionCutInputMethod, so when it is
		/// true the input method cannot be edited in the grid.
		/// </summary>
		private bool readOnlyInputModeFlag = false;
		/// <summary>
		/// Named as "!InEditMode" by DynamicBrowsable on DisplaySectionCutInputMethod, so the input
		/// method is hidden from the grid while this is true.
		/// </summary>
		private bool inEditMode = false;
		/// <summary>
		/// Set to true by the setters for the start symbol, end symbol, label text, sheet reference
		/// and font; nothing here clears it.
		/// </summary>
		private bool labelModified;
		#endregion



        #region Constructors
        #region Construction

        public DisplaySectionCutProperties() 
        {            
            this.containedProperties = new SectionCutProperties();
        }
        public DisplaySectionCutProperties(SectionCutProperties p) 
        {            
            // Works on a copy, so edits made through this wrapper leave p unchanged; p and p.Font
            // must not be null, because the copy constructor reads src.Font.Name.
            this.containedProperties = new SectionCutProperties(p);
        }
 
        #endregion
        #endregion

        [Browsable(false)]
		public SectionCutProperties ContainedProperties
		{
			get {return this.containedProperties;}
			set {this.containedProperties = value;}
		}

        [Browsable(false)]
		public bool UserModifiedDepth
		{
			get { return userModifiedDepth; }
			set { userModifiedDepth = value; }
		}

        [Browsable(false)]
		public bool ReadOnlyInputModeFlag
		{
			get {return readOnlyInputModeFlag;}
			set {readOnlyInputModeFlag = value;}
		}

		[Browsable(false)]
		public bool InEditMode
		{
			get {return inEditMode;}
			// The setter stores its argument, so edit mode can be turned on and off through
			// this property.
			set {inEditMode = value;}
		}

		[Browsable(false)]
		public bool LabelModified
		{
			set {labelModified = value;}
			get {return labelModified;}
		}

        [Browsable(false)]
		public bool IsLabelAndSheetNumberSelected
		{
			get
			{
				// Named by DynamicBrowsable on DisplaySheetReference, so the sheet number is
				// offered only when either end uses LabelAndSheetNumber; with the defaults (start
				// LabelAndSheetNumber, end Arrow) this is true.
				return
					ContainedProperties.EndSymbolType == SectionCutSymbolType.LabelAndSheetNumber ||
					ContainedProperties.StartSymbolType == SectionCutSymbolType.LabelAndSheetNumber;
			}
		}

		#region Interface implementations
		
		#region IDisplayProperties implementation
        [Browsable(false)]
        public override string DisplayPropertyName
        {
            // The instance name is the same localized text as the type name.
            get { return DisplayPropertyTypeName; }
        }
        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return Strings.Text(Strings.ID.DisplaySectionCutProperties_DisplayTypeName); }
        }
		
		[Browsable(false)]
		public override PropertiesBase GetBaseProperties()
		{
			return this.ContainedProperties;
		}

		public override Image GetDisplayImage()
		{
			return ImageArchiveCustom.GetCommonImage("sectionCut.InputSectionCut.ico");
		}

        [Browsable(false)]
        public override SettingCategory SettingDefaultCategory
        {
            get { return DefaultSettingCategories.DrawingAndMarkup; }
        }
        #endregion

		#region IJobSettings implementation
		[Browsable(false)]
		public Guid SettingsID
		{
			// Builds a Guid from the same constant on every call, so every instance reports one
			// identical settings ID.
			get { return new Guid("8B668294-2055-4ce7-8B8C-2AE59AEA04D5"); }
		}

		
		
		#endregion

		#endregion

		#region Displayed properties
		#region General display properties
        /// <summary>
        /// The name of this section cut.
        /// </summary>
        [SortHint(5)]
        [LocCategory(Strings.ID.DisplayProperty_Category_General)]
        [LocDisplayName(Strings.ID.DisplayProperty_General_DisplayName)]
        [LocDescription(Strings.ID.DisplayProperty_General_DisplayName_Description)]
		public string DisplayName
		{
			get {return this.ContainedProperties.Name;}
			set 
			{
				// The name is trimmed before it is checked, so "  Cut A " is stored as "Cut A"; a
				// null value fails at Trim before the check runs.
				string newName = value;
				newName = newName.Trim();
				if (newName.Length > 0)
				{
                    this.ContainedProperties.Name = newName;
				}
				else
				{
					// An empty or whitespace-only name is rejected with a localized message, and
					// the stored name is left as it was.
					throw new NotSupportedException(Strings.Text(Strings.ID.SectionCutDisplayProperties_NoNameSpecified));
				}
			}
		}

        /// <summary>
        /// If type of depth selection is either line or point.
        /// </summary>
        [SortHint(10)]
        [LocCategory(Strings.ID.DisplayProperty_Category_General)]
        [LocDisplayName(Strings.ID.SectionCutDisplayProperties_DisplayName_Inputmode)]
        [LocDescription(Strings.ID.SectionCutDisplayProperties_DisplayName_Inputmode_Description)]
		[DynamicReadOnly("ReadOnlyInputModeFlag")]
		[DynamicBrowsable("!InEditMode")]
		public EnumPicker DisplaySectionCutInputMethod
		{
            // The getter wraps the current enum value in a new picker each time; the setter casts
            // the picker's CurrentData back to SectionCutInputMethod, so the value passed in must
            // carry that enum type.
            get { return new EnumPicker(this.ContainedProperties.SectionCutInputMethod); }
            set { this.ContainedProperties.SectionCutInputMethod = (SectionCutInputMethod)((EnumPicker)value).CurrentData; }
		}

        /// <summary>
        /// The distance from the points that define the location of this section cut. 
        /// </summary>
        [SortHint(15)]
        [LocCategory(Strings.ID.DisplayProperty_Category_General)]
        [LocDisplayName(Strings.ID.DisplayProperty_General_Depth)]
        [LocDescription(Strings.ID.DisplayProperty_General_Depth_Description)]
        public Distance DisplaySectionCutDepth
        {
            get
            {
				// Upper bound for editing: 1000 inches converted to internal units, with 0 as the
				// lower bound, so the stored depth is in internal units.
				float max = UnitsFactory.DefaultInstance.DistanceToInternal(1000.0f, Units.LengthUnits.Inches);
                return new Distance(ContainedProperties.SectionCutDepth, 0f, max);
            }
            set 
            {                 
                // Stores the Distance's value as given, with no clamping in this setter, and flags
                // the depth as set by the user.
                this.ContainedProperties.SectionCutDepth = value.Value;
				this.UserModifiedDepth = true;
            }
        }



        /// <summary>
        /// The type of wireframe to draw in section view behind cut.
        /// </summary>
        [SortHint(30)]
        [LocCategory(Strings.ID.DisplayProperty_Category_General)]
        [LocDisplayName(Strings.ID.SectionCutDisplayProperties_DisplayNameDrawType)]
        [LocDescription(Strings.ID.SectionCutDisplayProperties_DisplayNameDrawType_Description)]
        public EnumPicker DisplayDrawType
		{
            get { return new EnumPicker(this.ContainedProperties.DrawType); }
            // Same picker round trip as the input method, casting CurrentData back to
            // SectionCutViewType.
            set { this.ContainedProperties.DrawType = (SectionCutViewType)((EnumPicker)value).CurrentData; }
		}
		#endregion

		#region Symbology
        /// <summary>
        /// The type of symbol to draw at the start of the cut line.
        /// </summary>
        [SortHint(35)]
        [LocCategory(Strings.ID.DisplayProperty_Category_Symbology)]
        [LocDisplayName(Strings.ID.SectionCutDisplayProperties_DisplayNameStartSymbol)]
        [LocDescription(Strings.ID.SectionCutDisplayProperties_DisplayNameStartSymbol_Description)]
		public EnumPicker DisplayStartSymbolType
		{
            get { return new EnumPicker(this.ContainedProperties.StartSymbolType); }
			set
			{
                // Changing either symbol type can also change IsLabelAndSheetNumberSelected, and
                // with it whether DisplaySheetReference is shown.
                this.ContainedProperties.StartSymbolType = (SectionCutSymbolType)((EnumPicker)value).CurrentData;
				this.LabelModified = true;
			}
		}

        /// <summary>
        /// The type of symbol to draw at the end of the cut line.
        /// </summary>
        [SortHint(40)]
        [LocCategory(Strings.ID.DisplayProperty_Category_Symbology)]
        [LocDisplayName(Strings.ID.SectionCutDisplayProperties_DisplayNameEndSymbol)]
        [LocDescription(Strings.ID.SectionCutDisplayProperties_DisplayNameEndSymbol_Description)]
        public EnumPicker DisplayEndSymbolType
        {
            get { return new EnumPicker(this.ContainedProperties.EndSymbolType); }
            set
            {
                this.ContainedProperties.EndSymbolType = (SectionCutSymbolType)((EnumPicker)value).CurrentData;
                this.LabelModified = true;
            }
        }

		
        /// <summary>
        /// The text to display next to the symbol.
        /// </summary>
        [SortHint(45)]
        [LocCategory(Strings.ID.DisplayProperty_Category_Symbology)]
        [LocDisplayName(Strings.ID.SectionCutDisplayProperties_DisplayNameLabelText)]
        [LocDescription(Strings.ID.SectionCutDisplayProperties_DisplayNameLabelText_Description)]
		public string DisplayLabelText
		{
			get {return this.ContainedProperties.LabelText;}
			set 
			{
				// Stored as given, with no trimming or empty check, unlike DisplayName.
				this.ContainedProperties.LabelText = value;
				this.LabelModified = true;
			}
		}

        /// <summary>
        /// The sheet number to display in the label.
        /// </summary>
		[SortHint(50)]
		[DynamicBrowsable("IsLabelAndSheetNumberSelected")]
        [LocCategory(Strings.ID.DisplayProperty_Category_Symbology)]
		[LocDisplayName(Strings.ID.SectionCutDisplayProperties_DisplayNameSheetRef)]
		[LocDescription(Strings.ID.SectionCutDisplayProperties_DisplayNameSheetRef_Description)]
		public string DisplaySheetReference
		{
			get {return this.ContainedProperties.SheetReference;}
			set 
			{
				this.ContainedProperties.SheetReference = value;
				this.LabelModified = true;
			}
		}


        /// <summary>
        /// The OptiFont to use for the label text.
        /// </summary>
        [SortHint(55)]
        [LocCategory(Strings.ID.DisplayProperty_Category_Symbology)]
        [LocDisplayName(Strings.ID.SectionCutDisplayProperties_DisplayNameFont)]
        [LocDescription(Strings.ID.SectionCutDisplayProperties_DisplayNameFont_Description)]
        public OptiFontPicker DisplayFont
        {
            // The picker is built around the current font; the setter keeps the Font reference
            // that the picker returns.
            get { return new OptiFontPicker(this.ContainedProperties.Font); }
            set
            {
				this.ContainedProperties.Font = value.Font;
				this.LabelModified = true;
            }
        }
		#endregion
		#endregion
    }

}
