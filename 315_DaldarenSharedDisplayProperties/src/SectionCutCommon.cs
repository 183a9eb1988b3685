/*
 * Defines the localized enums for section cut draw style, input method and end symbols, and the
 * serializable SectionCutProperties that holds a section cut's settings. The default constructor
 * fills every field through InitializeDefaultValues, and the copy constructor copies each field
 * while rebuilding the font. Serialization goes through SerializeHelper in both directions. The
 * properties only store and return values; checks such as trimming the name are left to
 * DisplaySectionCutProperties.
 */
using System;




using Daldaren.Interfaces;

using LormeNix.DisplayProperties;

using Daldaren.Serialization;

using Daldaren.LocalizedStrings;

using Daldaren.Shared;



namespace Daldaren.Shared.DisplayProperties

{
    #region Enums

    /// <summary>
    /// Each LocDisplayName attribute supplies the localized text shown for that member in an
    /// EnumPicker.
    /// </summary>
    public enum SectionCutViewType

    {

        [LocDisplayName(Strings.ID.BuilderSecurity_Extern_HiddenLine)]

        HiddenLine, 

		[LocDisplayName(Strings.ID.SectionCutProperties_SolidInput)]

		Solid,

		[LocDisplayName(Strings.ID.SectionCutProperties_WireframeInput)]

		Wireframe

    }



	public enum SectionCutInputMethod

	{

		[LocDisplayName(Strings.ID.SectionCutDisplayProperties_PointInput)]

		Point,

		[LocDisplayName(Strings.ID.SectionCutDisplayProperties_LineInput)]

		Line

	}



	/// <summary>
	/// LabelAndSheetNumber is the value that makes DisplaySectionCutProperties show its sheet
	/// reference.
	/// </summary>
	public enum SectionCutSymbolType

	{		

		[LocDisplayName(Strings.ID.SectionCutDisplayProperties_SymbolType_None)]

		None,

		[LocDisplayName(Strings.ID.SectionCutDisplayProperties_SymbolType_Label)]

		Label,

		[LocDisplayName(Strings.ID.SectionCutDisplayProperties_SymbolType_LabelSheetNumber)]

		LabelAndSheetNumber, 

		[LocDisplayName(Strings.ID.SectionCutDisplayProperties_SymbolType_Arrow)]

		Arrow

	}



    #endregion



    #region SectionCutProperties

    [Serializable]

    public class SectionCutProperties : PropertiesBase, IPersist

    {		         

        #region Data Members

        string name;
		SectionCutInputMethod sectionCutInputMethod;
		/// <summary>
		/// Held in internal length units; DisplaySectionCutProperties converts its 1000-inch
		/// editing limit into these units.
		/// </summary>
		float sectionCutDepth;
		SectionCutViewType drawType;
		SectionCutSymbolType startSymbolType;
		SectionCutSymbolType endSymbolType;
		string labelText;
		string sheetReference;
		OptiFont font;		

		#endregion

        #region construction

        public SectionCutProperties() 
        {
            InitializeDefaultValues();
        }

        public SectionCutProperties(SectionCutProperties src) 
        {
            name			 = src.name;
            sectionCutInputMethod = src.sectionCutInputMethod;
            sectionCutDepth = src.sectionCutDepth;
            drawType   = src.drawType;
            startSymbolType = src.startSymbolType;
            endSymbolType= src.endSymbolType;
            labelText= src.labelText;
            sheetReference = src.sheetReference;
            // Creates a new OptiFont from the source's name and size, so the copy does not share
            // the source's font object; only those two values are passed on.
            font = new OptiFont(src.Font.Name, src.Font.Size);               
        }

        /// <summary>
        /// Sets every field, so calling it on an existing instance returns that instance fully to
        /// its defaults.
        /// </summary>
        public override void InitializeDefaultValues()
        {
            name = Strings.Text(Strings.ID.DisplaySectionCutProperties_IconLabelText);
            drawType = SectionCutViewType.HiddenLine;
            sectionCutInputMethod = SectionCutInputMethod.Point;
            sectionCutDepth = 0;
            startSymbolType = SectionCutSymbolType.LabelAndSheetNumber;
            endSymbolType = SectionCutSymbolType.Arrow;
            labelText = Strings.Text(Strings.ID.SectionCutProperties_DefaultName);
            sheetReference = Strings.Text(Strings.ID.SectionCutProperties_DefaultSheetRef);
            // The size is Units.TolInchToInternal multiplied by 6.
            font = new OptiFont("Verdana", Units.TolInchToInternal * 6.0f);
        }

        #endregion

		#region ISerializable

		/// <summary>
		/// Deserialization path: SerializeHelper.DataIn fills this instance from info, and
		/// InitializeDefaultValues is not called first, so any field that DataIn does not set keeps
		/// its default value for its type.
		/// </summary>
		private SectionCutProperties(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) 
		{								                
			SerializeHelper.DataIn(this, info, context);
		}
        
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{	
			// Writes this instance out through SerializeHelper.DataOut, the counterpart of DataIn
			// in the constructor above.
			SerializeHelper.DataOut(this, info, context);			
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// These properties store and return values with no validation; a name set here is not
		/// trimmed or checked.
		/// </summary>
		public string Name
		{
			get { return name;}
			set { name = value; }
		}
		public SectionCutInputMethod SectionCutInputMethod
		{
			get { return sectionCutInputMethod; }
			set { sectionCutInputMethod = value; }
		}
		public float SectionCutDepth
		{
			get {return sectionCutDepth; }
			set { sectionCutDepth = value; }
		}
		public SectionCutViewType DrawType
		{
			get {return drawType;}
			set {drawType = value;}
		}
		public SectionCutSymbolType StartSymbolType
		{
			get {return startSymbolType;}
			set {startSymbolType = value;}
		}
		public SectionCutSymbolType EndSymbolType 
		{
			get {return endSymbolType;}
			set {endSymbolType = value;}
		}
		public string LabelText
		{
			get {return labelText;}
			set {labelText = value;}
		}
		public string SheetReference 
		{
			get {return sheetReference;}
			set {sheetReference = value;}
		}
		public OptiFont Font
		{
			get {return font;}
			set {font = value;}
		}
		#endregion

    }






    #endregion
}
