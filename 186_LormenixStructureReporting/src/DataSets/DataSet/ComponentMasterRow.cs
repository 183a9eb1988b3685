/*
 * Holds one component record for reporting, keeping every column as a named entry in the inherited
 * containedFields collection instead of in backing fields. The default constructor registers each
 * column with its key, display-name and description string IDs, CLR type and a default argument.
 * Each typed property then reads or writes that entry's Value by the same key string. The copy
 * constructor runs the default constructor first and then copies every column through the
 * properties. Adding a column therefore needs a property, a registration line and a copy line, all
 * using the same key.
 */
using System;

using LormeNix.Reporting.ReportEngine.Common;
using LormeNix.Structure.Reporting.OfsDataProvider;
using LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings;

namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	/*
		ComponentMaster
		-actual components inserted as part of the stacking process
	*/

	public class ComponentMasterRow : BaseReportingRow
	{
		/// <summary>
		/// Every typed property follows this pattern. The getter looks the entry up by its key and
		/// unboxes Value with a direct cast, which succeeds only when Value holds exactly that
		/// type, so a boxed long or double stored under this int column would throw
		/// InvalidCastException. The key string must match the one passed to Add in the constructor
		/// character for character.
		/// </summary>
		public int AssemblyGroup
		{
			get
			{
				return (int)(containedFields["AssemblyGroup"].Value);
			}

			set
			{
				// Assigning an int boxes it as Int32, which keeps the getter's cast valid. No
				// range check is made, so negative values are stored as given.
				containedFields["AssemblyGroup"].Value = value;
			}
		}

		public int CompGroupNum
		{
			get
			{
				return (int)(containedFields["CompGroupNum"].Value);
			}

			set
			{
				containedFields["CompGroupNum"].Value = value;
			}
		}

		/// <summary>
		/// Float columns unbox only as float, so a double placed in Value by other code would make
		/// this cast throw even though the number fits.
		/// </summary>
		public float CompHeight
		{
			get
			{
				return (float)(containedFields["CompHeight"].Value);
			}

			set
			{
				containedFields["CompHeight"].Value = value;
			}
		}

		public float FirstHeaderCripple
		{
			get
			{
				return (float)(containedFields["FirstHeaderCripple"].Value);
			}

			set
			{
				containedFields["FirstHeaderCripple"].Value = value;
			}
		}

		public float FirstSillCripple
		{
			get
			{
				return (float)(containedFields["FirstSillCripple"].Value);
			}

			set
			{
				containedFields["FirstSillCripple"].Value = value;
			}
		}

		public float HeaderCrippleSpacing
		{
			get
			{
				return (float)(containedFields["HeaderCrippleSpacing"].Value);
			}

			set
			{
				containedFields["HeaderCrippleSpacing"].Value = value;
			}
		}

		public float HeaderHeight
		{
			get
			{
				return (float)(containedFields["HeaderHeight"].Value);
			}

			set
			{
				containedFields["HeaderHeight"].Value = value;
			}
		}

		/// <summary>
		/// This column is typed as object and returned without a cast, so unlike the typed columns
		/// its getter cannot fail on a type mismatch. The constructor registers it with
		/// typeof(object) and a string.Empty argument, so consumers must check the runtime type
		/// before treating the value as image data.
		/// </summary>
		public object ImageData
		{
			get
			{
				return containedFields["ImageData"].Value;
			}

			set
			{
				containedFields["ImageData"].Value = value;
			}
		}

		/// <summary>
		/// Nothing in this class generates a new Guid. The copy constructor copies ID along with
		/// the other columns, so a copy keeps the same ID as its source.
		/// </summary>
		public Guid ID
		{
			get
			{
				return (Guid)(containedFields["ID"].Value);
			}

			set
			{
				containedFields["ID"].Value = value;
			}
		}

		/// <summary>
		/// Unboxing to bool throws NullReferenceException if Value is null and InvalidCastException
		/// if it holds any other type; the same holds for every int, float and Guid getter.
		/// </summary>
		public bool IsCustomComponent
		{
			get
			{
				return (bool)(containedFields["IsCustomComponent"].Value);
			}

			set
			{
				containedFields["IsCustomComponent"].Value = value;
			}
		}

		public bool IsStudComponent
		{
			get
			{
				return (bool)(containedFields["IsStudComponent"].Value);
			}

			set
			{
				containedFields["IsStudComponent"].Value = value;
			}
		}

		public int LeftFlushHeaderCripplePly
		{
			get
			{
				return (int)(containedFields["LeftFlushHeaderCripplePly"].Value);
			}

			set
			{
				containedFields["LeftFlushHeaderCripplePly"].Value = value;
			}
		}

		public int LeftFlushSillCripplePly
		{
			get
			{
				return (int)(containedFields["LeftFlushSillCripplePly"].Value);
			}

			set
			{
				containedFields["LeftFlushSillCripplePly"].Value = value;
			}
		}

		/// <summary>
		/// LeftMost and RightMost are independent floats, and nothing here keeps LeftMost at or
		/// below RightMost.
		/// </summary>
		public float LeftMost
		{
			get
			{
				return (float)(containedFields["LeftMost"].Value);
			}

			set
			{
				containedFields["LeftMost"].Value = value;
			}
		}

		/// <summary>
		/// Its display name and description come from the COMMONWALLS string IDs in the
		/// constructor, not the COMPONENTMASTER ones, so editing the component strings leaves this
		/// column's labels unchanged.
		/// </summary>
		public int LeftShoulderID
		{
			get
			{
				return (int)(containedFields["LeftShoulderID"].Value);
			}

			set
			{
				containedFields["LeftShoulderID"].Value = value;
			}
		}

		/// <summary>
		/// LevelID is stored as a plain Guid column with the same Guid.Empty registration as ID,
		/// and nothing here checks that it refers to an existing record.
		/// </summary>
		public Guid LevelID
		{
			get
			{
				return (Guid)(containedFields["LevelID"].Value);
			}

			set
			{
				containedFields["LevelID"].Value = value;
			}
		}

		/// <summary>
		/// Like ImageData, this is an untyped object column registered with string.Empty, so
		/// reading it never casts and it may hold whatever type the caller assigns.
		/// </summary>
		public object MeasureCrippleFrom
		{
			get
			{
				return containedFields["MeasureCrippleFrom"].Value;
			}

			set
			{
				containedFields["MeasureCrippleFrom"].Value = value;
			}
		}

		public Guid MFRefUnitID
		{
			get
			{
				return (Guid)(containedFields["MFRefUnitID"].Value);
			}

			set
			{
				containedFields["MFRefUnitID"].Value = value;
			}
		}

		/// <summary>
		/// String getters use a reference cast, so a null Value comes back as null instead of
		/// throwing, while any non-string value throws InvalidCastException.
		/// </summary>
		public string Name
		{
			get
			{
				return (string)(containedFields["Name"].Value);
			}

			set
			{
				containedFields["Name"].Value = value;
			}
		}

		public bool NoBlockThroughCripple
		{
			get
			{
				return (bool)(containedFields["NoBlockThroughCripple"].Value);
			}

			set
			{
				containedFields["NoBlockThroughCripple"].Value = value;
			}
		}

		public float NonFlushFillerCripple
		{
			get
			{
				return (float)(containedFields["NonFlushFillerCripple"].Value);
			}

			set
			{
				containedFields["NonFlushFillerCripple"].Value = value;
			}
		}

		public float NonFlushHeaderCripple
		{
			get
			{
				return (float)(containedFields["NonFlushHeaderCripple"].Value);
			}

			set
			{
				containedFields["NonFlushHeaderCripple"].Value = value;
			}
		}

		public float NonFlushSillCripple
		{
			get
			{
				return (float)(containedFields["NonFlushSillCripple"].Value);
			}

			set
			{
				containedFields["NonFlushSillCripple"].Value = value;
			}
		}

		public Guid PanelUniqueID
		{
			get
			{
				return (Guid)(containedFields["PanelUniqueID"].Value);
			}

			set
			{
				containedFields["PanelUniqueID"].Value = value;
			}
		}

		/// <summary>
		/// No check keeps the count non-negative; the setter stores whatever int it receives.
		/// </summary>
		public int PartCount
		{
			get
			{
				return (int)(containedFields["PartCount"].Value);
			}

			set
			{
				containedFields["PartCount"].Value = value;
			}
		}

		/// <summary>
		/// This is held as free text with no set of allowed sides enforced, so any string,
		/// including an empty one, is stored.
		/// </summary>
		public string ReferenceSide
		{
			get
			{
				return (string)(containedFields["ReferenceSide"].Value);
			}

			set
			{
				containedFields["ReferenceSide"].Value = value;
			}
		}

		/// <summary>
		/// This column is registered and exposed as float, while the left-hand ply columns are
		/// Int32, so code moving a value from this side to the left needs an explicit conversion to
		/// int.
		/// </summary>
		public float RightFlushHeaderCripplePly
		{
			get
			{
				return (float)(containedFields["RightFlushHeaderCripplePly"].Value);
			}

			set
			{
				containedFields["RightFlushHeaderCripplePly"].Value = value;
			}
		}

		public float RightFlushSillCripplePly
		{
			get
			{
				return (float)(containedFields["RightFlushSillCripplePly"].Value);
			}

			set
			{
				containedFields["RightFlushSillCripplePly"].Value = value;
			}
		}

		public float RightMost
		{
			get
			{
				return (float)(containedFields["RightMost"].Value);
			}

			set
			{
				containedFields["RightMost"].Value = value;
			}
		}

		public int RightShoulderID
		{
			get
			{
				return (int)(containedFields["RightShoulderID"].Value);
			}

			set
			{
				containedFields["RightShoulderID"].Value = value;
			}
		}

		public float RoughHeight
		{
			get
			{
				return (float)(containedFields["RoughHeight"].Value);
			}

			set
			{
				containedFields["RoughHeight"].Value = value;
			}
		}

		public float RoughWidth
		{
			get
			{
				return (float)(containedFields["RoughWidth"].Value);
			}

			set
			{
				containedFields["RoughWidth"].Value = value;
			}
		}

		public float SillCrippleSpacing
		{
			get
			{
				return (float)(containedFields["SillCrippleSpacing"].Value);
			}

			set
			{
				containedFields["SillCrippleSpacing"].Value = value;
			}
		}

		public string TypeName
		{
			get
			{
				return (string)(containedFields["TypeName"].Value);
			}

			set
			{
				containedFields["TypeName"].Value = value;
			}
		}

		/// <summary>
		/// The float setter accepts NaN, infinities and negatives alike, and nothing here rejects
		/// them.
		/// </summary>
		public float VerticalOffset
		{
			get
			{
				return (float)(containedFields["VerticalOffset"].Value);
			}

			set
			{
				containedFields["VerticalOffset"].Value = value;
			}
		}

		public float Width
		{
			get
			{
				return (float)(containedFields["Width"].Value);
			}

			set
			{
				containedFields["Width"].Value = value;
			}
		}

		/// <summary>
		/// Registers each column once per row instance. Each call pairs the key with its
		/// display-name and description string IDs, the CLR type the property casts to, and a
		/// default argument (0, 0f, false, Guid.Empty or string.Empty). The keys here must stay in
		/// step with the property keys and the copy constructor's list; a property whose key is not
		/// added here has no entry for its getter or setter to find.
		/// </summary>
		public ComponentMasterRow()
		{
			this.containedFields.Add("AssemblyGroup", new DataSetInternalField("AssemblyGroup", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_ASSEMBLYGROUP, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_ASSEMBLYGROUP, typeof(Int32), 0));
			this.containedFields.Add("CompGroupNum", new DataSetInternalField("CompGroupNum", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_COMPGROUPNUM, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_COMPGROUPNUM, typeof(Int32), 0));
			this.containedFields.Add("CompHeight", new DataSetInternalField("CompHeight", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_COMPHEIGHT, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_COMPHEIGHT, typeof(float), 0f));
			this.containedFields.Add("FirstHeaderCripple", new DataSetInternalField("FirstHeaderCripple", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_FIRSTHEADERCRIPPLE, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_FIRSTHEADERCRIPPLE, typeof(float), 0f));
			this.containedFields.Add("FirstSillCripple", new DataSetInternalField("FirstSillCripple", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_FIRSTSILLCRIPPLE, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_FIRSTSILLCRIPPLE, typeof(float), 0f));
			this.containedFields.Add("HeaderCrippleSpacing", new DataSetInternalField("HeaderCrippleSpacing", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_HEADERCRIPPLESPACING, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_HEADERCRIPPLESPACING, typeof(float), 0f));
			this.containedFields.Add("HeaderHeight", new DataSetInternalField("HeaderHeight", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_HEADERHEIGHT, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_HEADERHEIGHT, typeof(float), 0f));
			this.containedFields.Add("ImageData", new DataSetInternalField("ImageData", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_IMAGEDATA, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_IMAGEDATA, typeof(object), string.Empty));
			this.containedFields.Add("ID", new DataSetInternalField("ID", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_ID, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_ID, typeof(Guid), Guid.Empty));
			this.containedFields.Add("IsCustomComponent", new DataSetInternalField("IsCustomComponent", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_ISCUSTOMCOMPONENT, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_ISCUSTOMCOMPONENT, typeof(bool), false));
			this.containedFields.Add("IsStudComponent", new DataSetInternalField("IsStudComponent", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_ISSTUDCOMPONENT, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_ISSTUDCOMPONENT, typeof(bool), false));
			this.containedFields.Add("LeftFlushHeaderCripplePly", new DataSetInternalField("LeftFlushHeaderCripplePly", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_LEFTFLUSHHEADERCRIPPLEPLY, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_LEFTFLUSHHEADERCRIPPLEPLY, typeof(Int32), 0));
			this.containedFields.Add("LeftFlushSillCripplePly", new DataSetInternalField("LeftFlushSillCripplePly", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_LEFTFLUSHSILLCRIPPLEPLY, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_LEFTFLUSHSILLCRIPPLEPLY, typeof(Int32), 0));
			this.containedFields.Add("LeftMost", new DataSetInternalField("LeftMost", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_LEFTMOST, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_LEFTMOST, typeof(float), 0f));
			this.containedFields.Add("LeftShoulderID", new DataSetInternalField("LeftShoulderID", ReportStrings.ID.IDS_DISPLAYNAME_COMMONWALLS_LEFTSHOULDERID, ReportStrings.ID.IDS_DESCRIPTION_COMMONWALLS_LEFTSHOULDERID, typeof(Int32), 0));
			this.containedFields.Add("LevelID", new DataSetInternalField("LevelID", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_LEVELID, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_LEVELID, typeof(Guid), Guid.Empty));
			this.containedFields.Add("MeasureCrippleFrom", new DataSetInternalField("MeasureCrippleFrom", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_MEASURECRIPPLEFROM, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_MEASURECRIPPLEFROM, typeof(object), string.Empty));
			this.containedFields.Add("MFRefUnitID", new DataSetInternalField("MFRefUnitID", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_MFREFUNITID, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_MFREFUNITID, typeof(Guid), Guid.Empty));
			this.containedFields.Add("Name", new DataSetInternalField("Name", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_NAME, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_NAME, typeof(string), string.Empty));
			this.containedFields.Add("NoBlockThroughCripple", new DataSetInternalField("NoBlockThroughCripple", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_NOBLOCKTHROUGHCRIPPLE, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_NOBLOCKTHROUGHCRIPPLE, typeof(bool), false));
			this.containedFields.Add("NonFlushFillerCripple", new DataSetInternalField("NonFlushFillerCripple", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_NONFLUSHFILLERCRIPPLE, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_NONFLUSHFILLERCRIPPLE, typeof(float), 0f));
			this.containedFields.Add("NonFlushHeaderCripple", new DataSetInternalField("NonFlushHeaderCripple", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_NONFLUSHHEADERCRIPPLE, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_NONFLUSHHEADERCRIPPLE, typeof(float), 0f));
			this.containedFields.Add("NonFlushSillCripple", new DataSetInternalField("NonFlushSillCripple", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_NONFLUSHSILLCRIPPLE, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_NONFLUSHSILLCRIPPLE, typeof(float), 0f));
			this.containedFields.Add("PanelUniqueID", new DataSetInternalField("PanelUniqueID", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_PANELUNIQUEID, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_PANELUNIQUEID, typeof(Guid), Guid.Empty));
			this.containedFields.Add("PartCount", new DataSetInternalField("PartCount", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_PARTCOUNT, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_PARTCOUNT, typeof(Int32), 0));
			this.containedFields.Add("ReferenceSide", new DataSetInternalField("ReferenceSide", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_REFERENCESIDE, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_REFERENCESIDE, typeof(string), string.Empty));
			this.containedFields.Add("RightFlushHeaderCripplePly", new DataSetInternalField("RightFlushHeaderCripplePly", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_RIGHTFLUSHHEADERCRIPPLEPLY, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_RIGHTFLUSHHEADERCRIPPLEPLY, typeof(float), 0f));
			this.containedFields.Add("RightFlushSillCripplePly", new DataSetInternalField("RightFlushSillCripplePly", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_RIGHTFLUSHSILLCRIPPLEPLY, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_RIGHTFLUSHSILLCRIPPLEPLY, typeof(float), 0f));
			this.containedFields.Add("RightMost", new DataSetInternalField("RightMost", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_RIGHTMOST, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_RIGHTMOST, typeof(float), 0f));
			this.containedFields.Add("RightShoulderID", new DataSetInternalField("RightShoulderID", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_RIGHTSHOULDERID, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_RIGHTSHOULDERID, typeof(Int32), 0));
			this.containedFields.Add("RoughHeight", new DataSetInternalField("RoughHeight", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_ROUGHHEIGHT, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_ROUGHHEIGHT, typeof(float), 0f));
			this.containedFields.Add("RoughWidth", new DataSetInternalField("RoughWidth", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_ROUGHWIDTH, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_ROUGHWIDTH, typeof(float), 0f));
			this.containedFields.Add("SillCrippleSpacing", new DataSetInternalField("SillCrippleSpacing", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_SILLCRIPPLESPACING, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_SILLCRIPPLESPACING, typeof(float), 0f));
			this.containedFields.Add("TypeName", new DataSetInternalField("TypeName", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_TYPENAME, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_TYPENAME, typeof(string), string.Empty));
			this.containedFields.Add("VerticalOffset", new DataSetInternalField("VerticalOffset", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_VERTICALOFFSET, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_VERTICALOFFSET, typeof(float), 0f));
			this.containedFields.Add("Width", new DataSetInternalField("Width", ReportStrings.ID.IDS_DISPLAYNAME_COMPONENTMASTER_WIDTH, ReportStrings.ID.IDS_DESCRIPTION_COMPONENTMASTER_WIDTH, typeof(float), 0f));
		}
		/// <summary>
		/// Chains to the default constructor so that every entry exists before the setters below
		/// write to it. Each column is read through rowToCopy's getters, so a null rowToCopy throws
		/// NullReferenceException on the first assignment, and a source column whose Value no
		/// longer matches its type throws at that column.
		/// </summary>
		public ComponentMasterRow(ComponentMasterRow rowToCopy) : this()
		{
			this.AssemblyGroup = rowToCopy.AssemblyGroup;
			this.CompGroupNum = rowToCopy.CompGroupNum;
			this.CompHeight = rowToCopy.CompHeight;
			this.FirstHeaderCripple = rowToCopy.FirstHeaderCripple;
			this.FirstSillCripple = rowToCopy.FirstSillCripple;
			this.HeaderCrippleSpacing = rowToCopy.HeaderCrippleSpacing;
			this.HeaderHeight = rowToCopy.HeaderHeight;
			this.ImageData = rowToCopy.ImageData;
			this.ID = rowToCopy.ID;
			this.IsCustomComponent = rowToCopy.IsCustomComponent;
			this.IsStudComponent = rowToCopy.IsStudComponent;
			this.LeftFlushHeaderCripplePly = rowToCopy.LeftFlushHeaderCripplePly;
			this.LeftFlushSillCripplePly = rowToCopy.LeftFlushSillCripplePly;
			this.LeftMost = rowToCopy.LeftMost;
			this.LeftShoulderID = rowToCopy.LeftShoulderID;
			this.LevelID = rowToCopy.LevelID;
			this.MeasureCrippleFrom = rowToCopy.MeasureCrippleFrom;
			this.MFRefUnitID = rowToCopy.MFRefUnitID;
			this.Name = rowToCopy.Name;
			this.NoBlockThroughCripple = rowToCopy.NoBlockThroughCripple;
			this.NonFlushFillerCripple = rowToCopy.NonFlushFillerCripple;
			this.NonFlushHeaderCripple = rowToCopy.NonFlushHeaderCripple;
			this.NonFlushSillCripple = rowToCopy.NonFlushSillCripple;
			this.PanelUniqueID = rowToCopy.PanelUniqueID;
			this.PartCount = rowToCopy.PartCount;
			this.ReferenceSide = rowToCopy.ReferenceSide;
			this.RightFlushHeaderCripplePly = rowToCopy.RightFlushHeaderCripplePly;
			this.RightFlushSillCripplePly = rowToCopy.RightFlushSillCripplePly;
			this.RightMost = rowToCopy.RightMost;
			this.RightShoulderID = rowToCopy.RightShoulderID;
			this.RoughHeight = rowToCopy.RoughHeight;
			this.RoughWidth = rowToCopy.RoughWidth;
			this.SillCrippleSpacing = rowToCopy.SillCrippleSpacing;
			this.TypeName = rowToCopy.TypeName;
			this.VerticalOffset = rowToCopy.VerticalOffset;
			// The assignments follow the same order as the constructor's registrations, which
			// makes a missing column easy to spot when one is added.
			this.Width = rowToCopy.Width;
		}
	}
}
