/*
 * Holds one row of job-level report data as a fixed set of named, typed slots kept in the
 * inherited containedFields collection. The parameterless constructor registers each slot once,
 * with its key, two resource-string IDs, a declared type and a starting value. Every public
 * property is a thin typed view over one slot: the getter reads the slot's Value and casts it to
 * the property type, and the setter writes the value back boxed. The copy constructor first runs
 * the parameterless constructor so every slot exists, then pushes each property of the source row
 * through the setters of the new row. A property can therefore only be used after its key has been
 * added, and each key string has to match in the property, the Add call and the copy list.
 */
namespace LormeNix.Structure.Reporting.DataSets.DataSet
{
	/// <summary>
	/// All data of the row lives in containedFields from the base class; this subclass adds no
	/// fields of its own. Every key string is written out literally in several places: the getter,
	/// the setter, the constructor's Add key and the field's own name argument. A key change has to
	/// be made in all of them together, and a mismatch between a property and its Add call only
	/// shows up at run time, when that property is first used.
	/// </summary>
	public class JobDataRow : OfsDataProvider.BaseReportingRow
	{
		/// <summary>
		/// The getter returns whatever object the slot holds, cast to string. Because the slot
		/// starts at string.Empty, a fresh row yields "" rather than null. A caller that sets null
		/// gets null back, since a null reference casts to string without error.
		/// </summary>
		public string JobName
		{
			get
			{
				// This is a reference conversion, so it succeeds for any string or null; if other
				// code stored a non-string object in this slot through the base collection, the
				// cast throws InvalidCastException.
				return (string)this.containedFields["JobName"].Value;
			}
			set
			{
				// This setter itself does no validation, trimming or formatting, so any length
				// limit or layout the report needs has to be applied by the caller before
				// assignment.
				this.containedFields["JobName"].Value = value;
			}
		}
		/// <summary>
		/// JobLabel1 through JobLabel16 are sixteen numbered string slots, each registered in the
		/// constructor with its own JOB_LABEL_n and JOB_LABEL_n_DESC resource IDs. They are pure
		/// pass-throughs, so the number in the property name, the key literal and the resource ID
		/// must stay aligned when a slot is added or renumbered.
		/// </summary>
		public string JobLabel1
		{
			get
			{
				return (string)this.containedFields["JobLabel1"].Value;
			}
			set
			{
				this.containedFields["JobLabel1"].Value = value;
			}
		}
		/// <summary>
		/// The getter and setter look up the key literal, not the property name, so an edit that
		/// renames the property but leaves the literal unchanged still reads and writes the
		/// JobLabel2 slot.
		/// </summary>
		public string JobLabel2
		{
			get
			{
				return (string)this.containedFields["JobLabel2"].Value;
			}
			set
			{
				this.containedFields["JobLabel2"].Value = value;
			}
		}
		public string JobLabel3
		{
			get
			{
				return (string)this.containedFields["JobLabel3"].Value;
			}
			set
			{
				this.containedFields["JobLabel3"].Value = value;
			}
		}
		public string JobLabel4
		{
			get
			{
				return (string)this.containedFields["JobLabel4"].Value;
			}
			set
			{
				this.containedFields["JobLabel4"].Value = value;
			}
		}
		public string JobLabel5
		{
			get
			{
				return (string)this.containedFields["JobLabel5"].Value;
			}
			set
			{
				this.containedFields["JobLabel5"].Value = value;
			}
		}
		public string JobLabel6
		{
			get
			{
				return (string)this.containedFields["JobLabel6"].Value;
			}
			set
			{
				this.containedFields["JobLabel6"].Value = value;
			}
		}
		public string JobLabel7
		{
			get
			{
				return (string)this.containedFields["JobLabel7"].Value;
			}
			set
			{
				this.containedFields["JobLabel7"].Value = value;
			}
		}
		public string JobLabel8
		{
			get
			{
				return (string)this.containedFields["JobLabel8"].Value;
			}
			set
			{
				this.containedFields["JobLabel8"].Value = value;
			}
		}
		public string JobLabel9
		{
			get
			{
				return (string)this.containedFields["JobLabel9"].Value;
			}
			set
			{
				this.containedFields["JobLabel9"].Value = value;
			}
		}
		/// <summary>
		/// The two-digit keys such as JobLabel10 are separate strings from the one-digit ones such
		/// as JobLabel1, each registered by its own Add call, so the two never share a slot.
		/// </summary>
		public string JobLabel10
		{
			get
			{
				return (string)this.containedFields["JobLabel10"].Value;
			}
			set
			{
				this.containedFields["JobLabel10"].Value = value;
			}
		}
		public string JobLabel11
		{
			get
			{
				return (string)this.containedFields["JobLabel11"].Value;
			}
			set
			{
				this.containedFields["JobLabel11"].Value = value;
			}
		}
		public string JobLabel12
		{
			get
			{
				return (string)this.containedFields["JobLabel12"].Value;
			}
			set
			{
				this.containedFields["JobLabel12"].Value = value;
			}
		}
		public string JobLabel13
		{
			get
			{
				return (string)this.containedFields["JobLabel13"].Value;
			}
			set
			{
				this.containedFields["JobLabel13"].Value = value;
			}
		}
		public string JobLabel14
		{
			get
			{
				return (string)this.containedFields["JobLabel14"].Value;
			}
			set
			{
				this.containedFields["JobLabel14"].Value = value;
			}
		}
		public string JobLabel15
		{
			get
			{
				return (string)this.containedFields["JobLabel15"].Value;
			}
			set
			{
				this.containedFields["JobLabel15"].Value = value;
			}
		}
		/// <summary>
		/// JobLabel16 is the last label slot. There are exactly sixteen label properties and
		/// sixteen value properties, and both constructors list all thirty-two.
		/// </summary>
		public string JobLabel16
		{
			get
			{
				return (string)this.containedFields["JobLabel16"].Value;
			}
			set
			{
				this.containedFields["JobLabel16"].Value = value;
			}
		}
		/// <summary>
		/// The JobValue slots mirror the JobLabel slots one for one and use JOB_VALUE_n resource
		/// IDs. They are typed as string, so numeric job data must be formatted to text before it
		/// is stored, and it is returned as text, never parsed.
		/// </summary>
		public string JobValue1
		{
			get
			{
				return (string)this.containedFields["JobValue1"].Value;
			}
			set
			{
				this.containedFields["JobValue1"].Value = value;
			}
		}
		public string JobValue2
		{
			get
			{
				return (string)this.containedFields["JobValue2"].Value;
			}
			set
			{
				this.containedFields["JobValue2"].Value = value;
			}
		}
		public string JobValue3
		{
			get
			{
				return (string)this.containedFields["JobValue3"].Value;
			}
			set
			{
				this.containedFields["JobValue3"].Value = value;
			}
		}
		/// <summary>
		/// Same pass-through shape as the other value slots; pairing JobValue4 with JobLabel4 is by
		/// name only, because nothing in the row links a label slot to a value slot.
		/// </summary>
		public string JobValue4
		{
			get
			{
				return (string)this.containedFields["JobValue4"].Value;
			}
			set
			{
				this.containedFields["JobValue4"].Value = value;
			}
		}
		public string JobValue5
		{
			get
			{
				return (string)this.containedFields["JobValue5"].Value;
			}
			set
			{
				this.containedFields["JobValue5"].Value = value;
			}
		}
		public string JobValue6
		{
			get
			{
				return (string)this.containedFields["JobValue6"].Value;
			}
			set
			{
				this.containedFields["JobValue6"].Value = value;
			}
		}
		public string JobValue7
		{
			get
			{
				return (string)this.containedFields["JobValue7"].Value;
			}
			set
			{
				this.containedFields["JobValue7"].Value = value;
			}
		}
		public string JobValue8
		{
			get
			{
				return (string)this.containedFields["JobValue8"].Value;
			}
			set
			{
				this.containedFields["JobValue8"].Value = value;
			}
		}
		public string JobValue9
		{
			get
			{
				return (string)this.containedFields["JobValue9"].Value;
			}
			set
			{
				this.containedFields["JobValue9"].Value = value;
			}
		}
		public string JobValue10
		{
			get
			{
				return (string)this.containedFields["JobValue10"].Value;
			}
			set
			{
				this.containedFields["JobValue10"].Value = value;
			}
		}
		public string JobValue11
		{
			get
			{
				return (string)this.containedFields["JobValue11"].Value;
			}
			set
			{
				this.containedFields["JobValue11"].Value = value;
			}
		}
		public string JobValue12
		{
			get
			{
				return (string)this.containedFields["JobValue12"].Value;
			}
			set
			{
				this.containedFields["JobValue12"].Value = value;
			}
		}
		public string JobValue13
		{
			get
			{
				return (string)this.containedFields["JobValue13"].Value;
			}
			set
			{
				this.containedFields["JobValue13"].Value = value;
			}
		}
		public string JobValue14
		{
			get
			{
				return (string)this.containedFields["JobValue14"].Value;
			}
			set
			{
				this.containedFields["JobValue14"].Value = value;
			}
		}
		public string JobValue15
		{
			get
			{
				return (string)this.containedFields["JobValue15"].Value;
			}
			set
			{
				this.containedFields["JobValue15"].Value = value;
			}
		}
		/// <summary>
		/// This is the last of the value slots; like every string slot in the row it starts at
		/// string.Empty, so unused value slots read as empty text.
		/// </summary>
		public string JobValue16
		{
			get
			{
				return (string)this.containedFields["JobValue16"].Value;
			}
			set
			{
				this.containedFields["JobValue16"].Value = value;
			}
		}

		/// <summary>
		/// The getter unboxes to bool, which in C# succeeds only when the stored object is a boxed
		/// bool. The setter stores a boxed bool, so a value written through this property reads
		/// back unchanged.
		/// </summary>
		public bool LicenseStatus_WallPanels
		{
			get
			{
				return (bool)this.containedFields["LicenseStatus_WallPanels"].Value;
			}
			set
			{
				this.containedFields["LicenseStatus_WallPanels"].Value = value;
			}
		}

		/// <summary>
		/// The version is held as free text, so this row does no version parsing or comparison.
		/// </summary>
		public string SoftwareVersion
		{
			get
			{
				return (string)this.containedFields["SoftwareVersion"].Value;
			}
			set
			{
				this.containedFields["SoftwareVersion"].Value = value;
			}
		}

		/// <summary>
		/// This slot is separate from DesignServiceTicketDesigner further down. The two are
		/// registered under different keys and resource IDs, and neither is ever copied into the
		/// other.
		/// </summary>
		public string Designer
		{
			get
			{
				return (string)this.containedFields["Designer"].Value;
			}
			set
			{
				this.containedFields["Designer"].Value = value;
			}
		}

		/// <summary>
		/// The date slots are plain strings, and nothing here parses or formats dates. The text a
		/// caller stores is exactly what the row hands back, and an unset date reads as
		/// string.Empty rather than a default DateTime.
		/// </summary>
		public string DateValueOne
		{
			get
			{
				return (string)this.containedFields["DateValueOne"].Value;
			}
			set
			{
				this.containedFields["DateValueOne"].Value = value;
			}
		}

		public string DateValueTwo
		{
			get
			{
				return (string)this.containedFields["DateValueTwo"].Value;
			}
			set
			{
				this.containedFields["DateValueTwo"].Value = value;
			}
		}

		/// <summary>
		/// This label text matches DateValueOne only by name; the row does not link the two, so
		/// keeping a date label and its value consistent is up to the code that fills the row.
		/// </summary>
		public string DateLabelOne
		{
			get
			{
				return (string)this.containedFields["DateLabelOne"].Value;
			}
			set
			{
				this.containedFields["DateLabelOne"].Value = value;
			}
		}

		public string DateLabelTwo
		{
			get
			{
				return (string)this.containedFields["DateLabelTwo"].Value;
			}
			set
			{
				this.containedFields["DateLabelTwo"].Value = value;
			}
		}

		/// <summary>
		/// This is stored as text like the other dates, so sorting or comparing rows by this value
		/// compares strings, not points in time.
		/// </summary>
		public string LastJobSaveDate
		{
			get
			{
				return (string)this.containedFields["LastJobSaveDate"].Value;
			}
			set
			{
				this.containedFields["LastJobSaveDate"].Value = value;
			}
		}

		/// <summary>
		/// The three BuildingCode_ slots use different types: the name and class are strings, and
		/// the importance level is a short.
		/// </summary>
		public string BuildingCode_Name
		{
			get
			{
				return (string)this.containedFields["BuildingCode_Name"].Value;
			}
			set
			{
				this.containedFields["BuildingCode_Name"].Value = value;
			}
		}

		public string BuildingCode_Class
		{
			get
			{
				return (string)this.containedFields["BuildingCode_Class"].Value;
			}
			set
			{
				this.containedFields["BuildingCode_Class"].Value = value;
			}
		}

		/// <summary>
		/// This is declared short in both the property and the slot registration. The constructor
		/// boxes (short)-1 as the start value, so the getter's unboxing matches even before
		/// anything is set.
		/// </summary>
		public short BuildingCode_ImportanceLevel
		{
			get
			{
				// Unboxing to short needs the stored object to be exactly a boxed short. A boxed
				// int, even a small one such as 2, written through the base collection would make
				// this line throw. Values assigned through the setter are already short, because
				// its parameter type forces the conversion at compile time.
				return (short)this.containedFields["BuildingCode_ImportanceLevel"].Value;
			}
			set
			{
				this.containedFields["BuildingCode_ImportanceLevel"].Value = value;
			}
		}

		/// <summary>
		/// The path is kept as an opaque string; the row neither checks that it exists nor changes
		/// its separators.
		/// </summary>
		public string MMDLPath
		{
			get
			{
				return (string)this.containedFields["MMDLPath"].Value;
			}
			set
			{
				this.containedFields["MMDLPath"].Value = value;
			}
		}

		/// <summary>
		/// The roof and floor truss schemes are independent string slots under their own keys, and
		/// they start empty.
		/// </summary>
		public string RoofTrussMaterialsScheme
		{
			get
			{
				return (string)this.containedFields["RoofTrussMaterialsScheme"].Value;
			}
			set
			{
				this.containedFields["RoofTrussMaterialsScheme"].Value = value;
			}
		}

		public string FloorTrussMaterialsScheme
		{
			get
			{
				return (string)this.containedFields["FloorTrussMaterialsScheme"].Value;
			}
			set
			{
				this.containedFields["FloorTrussMaterialsScheme"].Value = value;
			}
		}

		/// <summary>
		/// The X and Y bracing capacities are float slots starting at 0f. They are the only two
		/// slots registered with the longer DataSetInternalField overload, which also takes a flag
		/// and a JobQuery member.
		/// </summary>
		public float BracingCapacityXAxis
		{
			get
			{
				// The (float) unbox needs a boxed float; a double stored in the slot by other code
				// would throw here, even though the number itself would fit.
				return (float)this.containedFields["BracingCapacityXAxis"].Value;
			}
			set
			{
				this.containedFields["BracingCapacityXAxis"].Value = value;
			}
		}

		public float BracingCapacityYAxis
		{
			get
			{
				return (float)this.containedFields["BracingCapacityYAxis"].Value;
			}
			set
			{
				this.containedFields["BracingCapacityYAxis"].Value = value;
			}
		}

		/// <summary>
		/// The Location, Dealer, Builder and Project slots form one block. In the constructor all
		/// of them share the description ID JOB_INFORMATION_DESC, so they can be told apart only by
		/// key and name ID, not by description.
		/// </summary>
		public string LocationName
		{
			get
			{
				return (string)this.containedFields["LocationName"].Value;
			}
			set
			{
				this.containedFields["LocationName"].Value = value;
			}
		}

		public string LocationType
		{
			get
			{
				return (string)this.containedFields["LocationType"].Value;
			}
			set
			{
				this.containedFields["LocationType"].Value = value;
			}
		}

		public string LocationParent
		{
			get
			{
				return (string)this.containedFields["LocationParent"].Value;
			}
			set
			{
				this.containedFields["LocationParent"].Value = value;
			}
		}

		/// <summary>
		/// Address lines are split into two string slots with no combined form; joining them for
		/// display is left to whoever reads the row.
		/// </summary>
		public string LocationAddressLineOne
		{
			get
			{
				return (string)this.containedFields["LocationAddressLineOne"].Value;
			}
			set
			{
				this.containedFields["LocationAddressLineOne"].Value = value;
			}
		}

		public string LocationAddressLineTwo
		{
			get
			{
				return (string)this.containedFields["LocationAddressLineTwo"].Value;
			}
			set
			{
				this.containedFields["LocationAddressLineTwo"].Value = value;
			}
		}

		public string LocationCity
		{
			get
			{
				return (string)this.containedFields["LocationCity"].Value;
			}
			set
			{
				this.containedFields["LocationCity"].Value = value;
			}
		}

		public string LocationState
		{
			get
			{
				return (string)this.containedFields["LocationState"].Value;
			}
			set
			{
				this.containedFields["LocationState"].Value = value;
			}
		}

		/// <summary>
		/// Postal codes are strings here, as they are for Dealer, Builder and Project, which keeps
		/// leading zeros and letters intact.
		/// </summary>
		public string LocationZipPostal
		{
			get
			{
				return (string)this.containedFields["LocationZipPostal"].Value;
			}
			set
			{
				this.containedFields["LocationZipPostal"].Value = value;
			}
		}

		/// <summary>
		/// Phone numbers are stored as text with no format imposed, so the row returns them exactly
		/// as they were set.
		/// </summary>
		public string LocationPhone
		{
			get
			{
				return (string)this.containedFields["LocationPhone"].Value;
			}
			set
			{
				this.containedFields["LocationPhone"].Value = value;
			}
		}

		public string LocationStoreNumber
		{
			get
			{
				return (string)this.containedFields["LocationStoreNumber"].Value;
			}
			set
			{
				this.containedFields["LocationStoreNumber"].Value = value;
			}
		}

		/// <summary>
		/// The dealer slots follow the location slots in both the property list and the
		/// constructor, and all of them are strings except DealerNumber.
		/// </summary>
		public string DealerName
		{
			get
			{
				return (string)this.containedFields["DealerName"].Value;
			}
			set
			{
				this.containedFields["DealerName"].Value = value;
			}
		}

		/// <summary>
		/// DealerNumber is the only int slot in the row. Other identifiers such as
		/// BuilderCustomerNumber, ProjectNumber and PurchaseOrderNumber are strings, so only this
		/// one goes through int unboxing.
		/// </summary>
		public int DealerNumber
		{
			get
			{
				// A fresh row returns -1 here, the start value given in the constructor, not 0.
				// Code that tests whether the number was ever set has to compare against -1.
				return (int)this.containedFields["DealerNumber"].Value;
			}
			set
			{
				this.containedFields["DealerNumber"].Value = value;
			}
		}

		/// <summary>
		/// The dealer address uses the names AddressOne/AddressTwo, while the location block uses
		/// AddressLineOne/AddressLineTwo. The key literals differ in the same way, so they must be
		/// copied exactly.
		/// </summary>
		public string DealerAddressOne
		{
			get
			{
				return (string)this.containedFields["DealerAddressOne"].Value;
			}
			set
			{
				this.containedFields["DealerAddressOne"].Value = value;
			}
		}

		public string DealerAddressTwo
		{
			get
			{
				return (string)this.containedFields["DealerAddressTwo"].Value;
			}
			set
			{
				this.containedFields["DealerAddressTwo"].Value = value;
			}
		}

		public string DealerCity
		{
			get
			{
				return (string)this.containedFields["DealerCity"].Value;
			}
			set
			{
				this.containedFields["DealerCity"].Value = value;
			}
		}

		public string DealerState
		{
			get
			{
				return (string)this.containedFields["DealerState"].Value;
			}
			set
			{
				this.containedFields["DealerState"].Value = value;
			}
		}

		public string DealerPostalCode
		{
			get
			{
				return (string)this.containedFields["DealerPostalCode"].Value;
			}
			set
			{
				this.containedFields["DealerPostalCode"].Value = value;
			}
		}

		public string DealerPhoneNumber
		{
			get
			{
				return (string)this.containedFields["DealerPhoneNumber"].Value;
			}
			set
			{
				this.containedFields["DealerPhoneNumber"].Value = value;
			}
		}

		/// <summary>
		/// The builder block mirrors the dealer block but adds the customer number, status and
		/// projects-per-year slots.
		/// </summary>
		public string BuilderName
		{
			get
			{
				return (string)this.containedFields["BuilderName"].Value;
			}
			set
			{
				this.containedFields["BuilderName"].Value = value;
			}
		}

		public string BuilderCustomerNumber
		{
			get
			{
				return (string)this.containedFields["BuilderCustomerNumber"].Value;
			}
			set
			{
				this.containedFields["BuilderCustomerNumber"].Value = value;
			}
		}

		public string BuilderStatus
		{
			get
			{
				return (string)this.containedFields["BuilderStatus"].Value;
			}
			set
			{
				this.containedFields["BuilderStatus"].Value = value;
			}
		}

		/// <summary>
		/// Although the name suggests a count, the slot is a string. It may hold text that is not a
		/// number, so arithmetic on it needs an explicit parse by the caller.
		/// </summary>
		public string BuilderProjectsPerYear
		{
			get
			{
				return (string)this.containedFields["BuilderProjectsPerYear"].Value;
			}
			set
			{
				this.containedFields["BuilderProjectsPerYear"].Value = value;
			}
		}

		public string BuilderAddressOne
		{
			get
			{
				return (string)this.containedFields["BuilderAddressOne"].Value;
			}
			set
			{
				this.containedFields["BuilderAddressOne"].Value = value;
			}
		}

		public string BuilderAddressTwo
		{
			get
			{
				return (string)this.containedFields["BuilderAddressTwo"].Value;
			}
			set
			{
				this.containedFields["BuilderAddressTwo"].Value = value;
			}
		}

		public string BuilderCity
		{
			get
			{
				return (string)this.containedFields["BuilderCity"].Value;
			}
			set
			{
				this.containedFields["BuilderCity"].Value = value;
			}
		}

		public string BuilderState
		{
			get
			{
				return (string)this.containedFields["BuilderState"].Value;
			}
			set
			{
				this.containedFields["BuilderState"].Value = value;
			}
		}

		public string BuilderPostalCode
		{
			get
			{
				return (string)this.containedFields["BuilderPostalCode"].Value;
			}
			set
			{
				this.containedFields["BuilderPostalCode"].Value = value;
			}
		}

		public string BuilderPhoneNumber
		{
			get
			{
				return (string)this.containedFields["BuilderPhoneNumber"].Value;
			}
			set
			{
				this.containedFields["BuilderPhoneNumber"].Value = value;
			}
		}

		/// <summary>
		/// Project slots also include plan, option, numbering and status fields. All of them are
		/// strings, and all start at string.Empty.
		/// </summary>
		public string ProjectName
		{
			get
			{
				return (string)this.containedFields["ProjectName"].Value;
			}
			set
			{
				this.containedFields["ProjectName"].Value = value;
			}
		}

		public string ProjectAddressOne
		{
			get
			{
				return (string)this.containedFields["ProjectAddressOne"].Value;
			}
			set
			{
				this.containedFields["ProjectAddressOne"].Value = value;
			}
		}

		public string ProjectAddressTwo
		{
			get
			{
				return (string)this.containedFields["ProjectAddressTwo"].Value;
			}
			set
			{
				this.containedFields["ProjectAddressTwo"].Value = value;
			}
		}

		public string PlanName
		{
			get
			{
				return (string)this.containedFields["PlanName"].Value;
			}
			set
			{
				this.containedFields["PlanName"].Value = value;
			}
		}

		public string BuildingOption
		{
			get
			{
				return (string)this.containedFields["BuildingOption"].Value;
			}
			set
			{
				this.containedFields["BuildingOption"].Value = value;
			}
		}

		public string ProjectCity
		{
			get
			{
				return (string)this.containedFields["ProjectCity"].Value;
			}
			set
			{
				this.containedFields["ProjectCity"].Value = value;
			}
		}

		public string ProjectState
		{
			get
			{
				return (string)this.containedFields["ProjectState"].Value;
			}
			set
			{
				this.containedFields["ProjectState"].Value = value;
			}
		}

		public string ProjectPostalCode
		{
			get
			{
				return (string)this.containedFields["ProjectPostalCode"].Value;
			}
			set
			{
				this.containedFields["ProjectPostalCode"].Value = value;
			}
		}

		/// <summary>
		/// The project number is text, so values with letters or leading zeros keep their form; it
		/// is not interchangeable with the int DealerNumber.
		/// </summary>
		public string ProjectNumber
		{
			get
			{
				return (string)this.containedFields["ProjectNumber"].Value;
			}
			set
			{
				this.containedFields["ProjectNumber"].Value = value;
			}
		}

		public string PurchaseOrderNumber
		{
			get
			{
				return (string)this.containedFields["PurchaseOrderNumber"].Value;
			}
			set
			{
				this.containedFields["PurchaseOrderNumber"].Value = value;
			}
		}

		public string ProjectType
		{
			get
			{
				return (string)this.containedFields["ProjectType"].Value;
			}
			set
			{
				this.containedFields["ProjectType"].Value = value;
			}
		}

		public string ProjectStatus
		{
			get
			{
				return (string)this.containedFields["ProjectStatus"].Value;
			}
			set
			{
				this.containedFields["ProjectStatus"].Value = value;
			}
		}

		public string SpecifierPlanNumber
		{
			get
			{
				return (string)this.containedFields["SpecifierPlanNumber"].Value;
			}
			set
			{
				this.containedFields["SpecifierPlanNumber"].Value = value;
			}
		}

		/// <summary>
		/// The four DesignService slots are independent strings; setting the ticket does not fill
		/// its status, its service or its designer.
		/// </summary>
		public string DesignServiceTicket
		{
			get
			{
				return (string)this.containedFields["DesignServiceTicket"].Value;
			}
			set
			{
				this.containedFields["DesignServiceTicket"].Value = value;
			}
		}

		public string DesignServiceTicketStatus
		{
			get
			{
				return (string)this.containedFields["DesignServiceTicketStatus"].Value;
			}
			set
			{
				this.containedFields["DesignServiceTicketStatus"].Value = value;
			}
		}

		public string DesignService
		{
			get
			{
				return (string)this.containedFields["DesignService"].Value;
			}
			set
			{
				this.containedFields["DesignService"].Value = value;
			}
		}

		public string DesignServiceTicketDesigner
		{
			get
			{
				return (string)this.containedFields["DesignServiceTicketDesigner"].Value;
			}
			set
			{
				this.containedFields["DesignServiceTicketDesigner"].Value = value;
			}
		}

		/// <summary>
		/// The requested and actual finish are stored as strings like the other dates in the row,
		/// so no date arithmetic is possible without parsing.
		/// </summary>
		public string RequestedFinish
		{
			get
			{
				return (string)this.containedFields["RequestedFinish"].Value;
			}
			set
			{
				this.containedFields["RequestedFinish"].Value = value;
			}
		}

		public string ActualFinish
		{
			get
			{
				return (string)this.containedFields["ActualFinish"].Value;
			}
			set
			{
				this.containedFields["ActualFinish"].Value = value;
			}
		}

		/// <summary>
		/// Unlike the block above it, this slot has its own description ID,
		/// APPLICATION_PRODUCT_DESC.
		/// </summary>
		public string ApplicationProduct
		{
			get
			{
				return (string)this.containedFields["ApplicationProduct"].Value;
			}
			set
			{
				this.containedFields["ApplicationProduct"].Value = value;
			}
		}

		/// <summary>
		/// This flag starts as false. Its getter unboxes to bool, which matches the boxed false
		/// start value given in the constructor, so a new row reads false without any prior set.
		/// </summary>
		public bool ReferenceMergeWarning
		{
			get
			{
				return (bool)this.containedFields["ReferenceMergeWarning"].Value;
			}
			set
			{
				this.containedFields["ReferenceMergeWarning"].Value = value;
			}
		}

		/// <summary>
		/// Registers every slot the properties use, in the same order as the property declarations
		/// above. Each call passes the key, a name resource ID, a description resource ID, the
		/// value type and the start value. No property may be used until this body has run, which
		/// is why the copy constructor chains to it with this().
		/// </summary>
		public JobDataRow()
		{
			// The key passed to Add and the first DataSetInternalField argument are the same
			// literal. Both have to change together with the strings in the property's getter and
			// setter.
			this.containedFields.Add("JobName", new OfsDataProvider.DataSetInternalField("JobName", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_NAME, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_NAME_DESC, typeof(string), string.Empty));
			// Each label slot gets its own name and description IDs, unlike the block further down
			// that shares one description ID.
			this.containedFields.Add("JobLabel1", new OfsDataProvider.DataSetInternalField("JobLabel1", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_1, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_1_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel2", new OfsDataProvider.DataSetInternalField("JobLabel2", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_2, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_2_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel3", new OfsDataProvider.DataSetInternalField("JobLabel3", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_3, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_3_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel4", new OfsDataProvider.DataSetInternalField("JobLabel4", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_4, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_4_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel5", new OfsDataProvider.DataSetInternalField("JobLabel5", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_5, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_5_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel6", new OfsDataProvider.DataSetInternalField("JobLabel6", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_6, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_6_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel7", new OfsDataProvider.DataSetInternalField("JobLabel7", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_7, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_7_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel8", new OfsDataProvider.DataSetInternalField("JobLabel8", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_8, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_8_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel9", new OfsDataProvider.DataSetInternalField("JobLabel9", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_9, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_9_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel10", new OfsDataProvider.DataSetInternalField("JobLabel10", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_10, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_10_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel11", new OfsDataProvider.DataSetInternalField("JobLabel11", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_11, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_11_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel12", new OfsDataProvider.DataSetInternalField("JobLabel12", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_12, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_12_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel13", new OfsDataProvider.DataSetInternalField("JobLabel13", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_13, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_13_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel14", new OfsDataProvider.DataSetInternalField("JobLabel14", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_14, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_14_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel15", new OfsDataProvider.DataSetInternalField("JobLabel15", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_15, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_15_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobLabel16", new OfsDataProvider.DataSetInternalField("JobLabel16", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_16, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_LABEL_16_DESC, typeof(string), string.Empty));
			// Value slots have the same shape as label slots, with JOB_VALUE_n IDs, typeof(string)
			// and a string.Empty start value.
			this.containedFields.Add("JobValue1", new OfsDataProvider.DataSetInternalField("JobValue1", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_1, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_1_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue2", new OfsDataProvider.DataSetInternalField("JobValue2", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_2, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_2_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue3", new OfsDataProvider.DataSetInternalField("JobValue3", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_3, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_3_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue4", new OfsDataProvider.DataSetInternalField("JobValue4", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_4, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_4_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue5", new OfsDataProvider.DataSetInternalField("JobValue5", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_5, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_5_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue6", new OfsDataProvider.DataSetInternalField("JobValue6", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_6, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_6_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue7", new OfsDataProvider.DataSetInternalField("JobValue7", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_7, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_7_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue8", new OfsDataProvider.DataSetInternalField("JobValue8", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_8, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_8_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue9", new OfsDataProvider.DataSetInternalField("JobValue9", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_9, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_9_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue10", new OfsDataProvider.DataSetInternalField("JobValue10", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_10, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_10_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue11", new OfsDataProvider.DataSetInternalField("JobValue11", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_11, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_11_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue12", new OfsDataProvider.DataSetInternalField("JobValue12", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_12, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_12_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue13", new OfsDataProvider.DataSetInternalField("JobValue13", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_13, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_13_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue14", new OfsDataProvider.DataSetInternalField("JobValue14", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_14, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_14_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue15", new OfsDataProvider.DataSetInternalField("JobValue15", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_15, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_15_DESC, typeof(string), string.Empty));
			this.containedFields.Add("JobValue16", new OfsDataProvider.DataSetInternalField("JobValue16", OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_16, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_VALUE_16_DESC, typeof(string), string.Empty));

			this.containedFields.Add("LicenseStatus_WallPanels", new OfsDataProvider.DataSetInternalField("LicenseStatus_WallPanels", OfsDataProvider.ReportingStrings.ReportStrings.ID.LICENSE_STATUS_WALL_PANELS, OfsDataProvider.ReportingStrings.ReportStrings.ID.LICENSE_STATUS_WALL_PANELS_DESC, typeof(bool), string.Empty));
			// The start value string.Empty matches the declared string type, so SoftwareVersion
			// reads back "" on a fresh row.
			this.containedFields.Add("SoftwareVersion", new OfsDataProvider.DataSetInternalField("SoftwareVersion", OfsDataProvider.ReportingStrings.ReportStrings.ID.SOFTWARE_VERSION, OfsDataProvider.ReportingStrings.ReportStrings.ID.SOFTWARE_VERSION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("Designer", new OfsDataProvider.DataSetInternalField("Designer", OfsDataProvider.ReportingStrings.ReportStrings.ID.DESIGNER, OfsDataProvider.ReportingStrings.ReportStrings.ID.DESIGNER_DESC, typeof(string), string.Empty));

			// The date slots are declared typeof(string), matching their string properties.
			// Switching one to DateTime would mean changing the declared type, the start value and
			// the property's casts together.
			this.containedFields.Add("DateValueOne", new OfsDataProvider.DataSetInternalField("DateValueOne", OfsDataProvider.ReportingStrings.ReportStrings.ID.DATE_VALUE_ONE, OfsDataProvider.ReportingStrings.ReportStrings.ID.DATE_VALUE_ONE_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DateValueTwo", new OfsDataProvider.DataSetInternalField("DateValueTwo", OfsDataProvider.ReportingStrings.ReportStrings.ID.DATE_VALUE_TWO, OfsDataProvider.ReportingStrings.ReportStrings.ID.DATE_VALUE_TWO_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DateLabelOne", new OfsDataProvider.DataSetInternalField("DateLabelOne", OfsDataProvider.ReportingStrings.ReportStrings.ID.DATE_LABEL_ONE, OfsDataProvider.ReportingStrings.ReportStrings.ID.DATE_LABEL_ONE_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DateLabelTwo", new OfsDataProvider.DataSetInternalField("DateLabelTwo", OfsDataProvider.ReportingStrings.ReportStrings.ID.DATE_LABEL_TWO, OfsDataProvider.ReportingStrings.ReportStrings.ID.DATE_LABEL_TWO_DESC, typeof(string), string.Empty));
			this.containedFields.Add("LastJobSaveDate", new OfsDataProvider.DataSetInternalField("LastJobSaveDate", OfsDataProvider.ReportingStrings.ReportStrings.ID.LAST_JOB_SAVE_DATE, OfsDataProvider.ReportingStrings.ReportStrings.ID.LAST_JOB_SAVE_DATE_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuildingCode_Name", new OfsDataProvider.DataSetInternalField("BuildingCode_Name", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDING_CODE_NAME, OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDING_CODE_NAME_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuildingCode_Class", new OfsDataProvider.DataSetInternalField("BuildingCode_Class", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDING_CODE_CLASS, OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDING_CODE_CLASS_DESC, typeof(string), string.Empty));
			// The start value is cast to short explicitly. Without the cast, the literal -1 would
			// box as an int, and the BuildingCode_ImportanceLevel getter's (short) unbox would
			// throw on a fresh row.
			this.containedFields.Add("BuildingCode_ImportanceLevel", new OfsDataProvider.DataSetInternalField("BuildingCode_ImportanceLevel", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDING_CODE_IMPORTANCE_LEVEL, OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDING_CODE_IMPORTANCE_LEVEL_DESC, typeof(short), (short)-1));
			this.containedFields.Add("MMDLPath", new OfsDataProvider.DataSetInternalField("MMDLPath", OfsDataProvider.ReportingStrings.ReportStrings.ID.MMDL_PATH, OfsDataProvider.ReportingStrings.ReportStrings.ID.MMDL_PATH_DESC, typeof(string), string.Empty));
			this.containedFields.Add("RoofTrussMaterialsScheme", new OfsDataProvider.DataSetInternalField("RoofTrussMaterialsScheme", OfsDataProvider.ReportingStrings.ReportStrings.ID.ROOF_TRUSS_MATERIALS_SCHEME, OfsDataProvider.ReportingStrings.ReportStrings.ID.ROOF_TRUSS_MATERIALS_SCHEME, typeof(string), string.Empty));
			this.containedFields.Add("FloorTrussMaterialsScheme", new OfsDataProvider.DataSetInternalField("FloorTrussMaterialsScheme", OfsDataProvider.ReportingStrings.ReportStrings.ID.FLOOR_TRUSS_MATERIALS_SCHEME, OfsDataProvider.ReportingStrings.ReportStrings.ID.FLOOR_TRUSS_MATERIALS_SCHEME, typeof(string), string.Empty));
			// The bracing slots pass two extra arguments, true and JobQuery.IncludeBracingCheck,
			// through a longer DataSetInternalField overload. They are the only slots in this row
			// built with it, so a change to how that overload handles these arguments affects only
			// the X and Y bracing slots here.
			this.containedFields.Add("BracingCapacityXAxis", new OfsDataProvider.DataSetInternalField("BracingCapacityXAxis", OfsDataProvider.ReportingStrings.ReportStrings.ID.BRACING_CAPACITY_X_AXIS, OfsDataProvider.ReportingStrings.ReportStrings.ID.BRACING_CAPACITY_X_AXIS_DESC, typeof(float), 0f, true, LormeNix.Structure.Reporting.Utils.JobQuery.IncludeBracingCheck));
			// 0f is a float literal. Writing 0 or 0.0 instead would box an int or a double and
			// make the (float) unbox in the BracingCapacityYAxis getter throw.
			this.containedFields.Add("BracingCapacityYAxis", new OfsDataProvider.DataSetInternalField("BracingCapacityYAxis", OfsDataProvider.ReportingStrings.ReportStrings.ID.BRACING_CAPACITY_Y_AXIS, OfsDataProvider.ReportingStrings.ReportStrings.ID.BRACING_CAPACITY_Y_AXIS_DESC, typeof(float), 0f, true, LormeNix.Structure.Reporting.Utils.JobQuery.IncludeBracingCheck));

			// From here through ActualFinish, every slot uses JOB_INFORMATION_DESC as its
			// description ID, while the name ID is still different for each field.
			this.containedFields.Add("LocationName", new OfsDataProvider.DataSetInternalField("LocationName", OfsDataProvider.ReportingStrings.ReportStrings.ID.LOCATION_NAME, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("LocationType", new OfsDataProvider.DataSetInternalField("LocationType", OfsDataProvider.ReportingStrings.ReportStrings.ID.LOCATION_TYPE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("LocationParent", new OfsDataProvider.DataSetInternalField("LocationParent", OfsDataProvider.ReportingStrings.ReportStrings.ID.LOCATION_PARENT, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("LocationAddressLineOne", new OfsDataProvider.DataSetInternalField("LocationAddressLineOne", OfsDataProvider.ReportingStrings.ReportStrings.ID.LOCATION_ADDRESS_LINE_ONE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("LocationAddressLineTwo", new OfsDataProvider.DataSetInternalField("LocationAddressLineTwo", OfsDataProvider.ReportingStrings.ReportStrings.ID.LOCATION_ADDRESS_LINE_TWO, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("LocationCity", new OfsDataProvider.DataSetInternalField("LocationCity", OfsDataProvider.ReportingStrings.ReportStrings.ID.LOCATION_CITY, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("LocationState", new OfsDataProvider.DataSetInternalField("LocationState", OfsDataProvider.ReportingStrings.ReportStrings.ID.LOCATION_STATE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("LocationZipPostal", new OfsDataProvider.DataSetInternalField("LocationZipPostal", OfsDataProvider.ReportingStrings.ReportStrings.ID.LOCATION_ZIP_POSTAL, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("LocationPhone", new OfsDataProvider.DataSetInternalField("LocationPhone", OfsDataProvider.ReportingStrings.ReportStrings.ID.LOCATION_PHONE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("LocationStoreNumber", new OfsDataProvider.DataSetInternalField("LocationStoreNumber", OfsDataProvider.ReportingStrings.ReportStrings.ID.LOCATION_STORE_NUMBER, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DealerName", new OfsDataProvider.DataSetInternalField("DealerName", OfsDataProvider.ReportingStrings.ReportStrings.ID.DEALER_NAME, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			// The literal -1 has type int, so it boxes as int with no cast, matching typeof(int)
			// and the DealerNumber getter's (int) unbox.
			this.containedFields.Add("DealerNumber", new OfsDataProvider.DataSetInternalField("DealerNumber", OfsDataProvider.ReportingStrings.ReportStrings.ID.DEALER_NUMBER, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(int), -1));
			this.containedFields.Add("DealerAddressOne", new OfsDataProvider.DataSetInternalField("DealerAddressOne", OfsDataProvider.ReportingStrings.ReportStrings.ID.DEALER_ADDRESS_ONE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DealerAddressTwo", new OfsDataProvider.DataSetInternalField("DealerAddressTwo", OfsDataProvider.ReportingStrings.ReportStrings.ID.DEALER_ADDRESS_TWO, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DealerCity", new OfsDataProvider.DataSetInternalField("DealerCity", OfsDataProvider.ReportingStrings.ReportStrings.ID.DEALER_CITY, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DealerState", new OfsDataProvider.DataSetInternalField("DealerState", OfsDataProvider.ReportingStrings.ReportStrings.ID.DEALER_STATE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DealerPostalCode", new OfsDataProvider.DataSetInternalField("DealerPostalCode", OfsDataProvider.ReportingStrings.ReportStrings.ID.DEALER_POSTAL_CODE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DealerPhoneNumber", new OfsDataProvider.DataSetInternalField("DealerPhoneNumber", OfsDataProvider.ReportingStrings.ReportStrings.ID.DEALER_PHONE_NUMBER, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			// Builder registrations follow the same key, name-ID and shared-description pattern as
			// the dealer ones, each with a string.Empty start.
			this.containedFields.Add("BuilderName", new OfsDataProvider.DataSetInternalField("BuilderName", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDER_NAME, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuilderCustomerNumber", new OfsDataProvider.DataSetInternalField("BuilderCustomerNumber", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDER_CUSTOMER_NUMBER, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuilderStatus", new OfsDataProvider.DataSetInternalField("BuilderStatus", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDER_STATUS, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuilderProjectsPerYear", new OfsDataProvider.DataSetInternalField("BuilderProjectsPerYear", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDER_PROJECTS_PER_YEAR, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuilderAddressOne", new OfsDataProvider.DataSetInternalField("BuilderAddressOne", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDER_ADDRESS_ONE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuilderAddressTwo", new OfsDataProvider.DataSetInternalField("BuilderAddressTwo", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDER_ADDRESS_TWO, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuilderCity", new OfsDataProvider.DataSetInternalField("BuilderCity", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDER_CITY, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuilderState", new OfsDataProvider.DataSetInternalField("BuilderState", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDER_STATE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuilderPostalCode", new OfsDataProvider.DataSetInternalField("BuilderPostalCode", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDER_POSTAL_CODE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuilderPhoneNumber", new OfsDataProvider.DataSetInternalField("BuilderPhoneNumber", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDER_PHONE_NUMBER, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			// Project registrations run in the same order as the project properties, which keeps
			// the constructor, the property list and the copy list easy to compare line by line.
			this.containedFields.Add("ProjectName", new OfsDataProvider.DataSetInternalField("ProjectName", OfsDataProvider.ReportingStrings.ReportStrings.ID.PROJECT_NAME, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("ProjectAddressOne", new OfsDataProvider.DataSetInternalField("ProjectAddressOne", OfsDataProvider.ReportingStrings.ReportStrings.ID.PROJECT_ADDRESS_ONE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("ProjectAddressTwo", new OfsDataProvider.DataSetInternalField("ProjectAddressTwo", OfsDataProvider.ReportingStrings.ReportStrings.ID.PROJECT_ADDRESS_TWO, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("PlanName", new OfsDataProvider.DataSetInternalField("PlanName", OfsDataProvider.ReportingStrings.ReportStrings.ID.PLAN_NAME, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("BuildingOption", new OfsDataProvider.DataSetInternalField("BuildingOption", OfsDataProvider.ReportingStrings.ReportStrings.ID.BUILDING_OPTION, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("ProjectCity", new OfsDataProvider.DataSetInternalField("ProjectCity", OfsDataProvider.ReportingStrings.ReportStrings.ID.PROJECT_CITY, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("ProjectState", new OfsDataProvider.DataSetInternalField("ProjectState", OfsDataProvider.ReportingStrings.ReportStrings.ID.PROJECT_STATE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("ProjectPostalCode", new OfsDataProvider.DataSetInternalField("ProjectPostalCode", OfsDataProvider.ReportingStrings.ReportStrings.ID.PROJECT_POSTAL_CODE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("ProjectNumber", new OfsDataProvider.DataSetInternalField("ProjectNumber", OfsDataProvider.ReportingStrings.ReportStrings.ID.PROJECT_NUMBER, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("PurchaseOrderNumber", new OfsDataProvider.DataSetInternalField("PurchaseOrderNumber", OfsDataProvider.ReportingStrings.ReportStrings.ID.PURCHASE_ORDER_NUMBER, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("ProjectType", new OfsDataProvider.DataSetInternalField("ProjectType", OfsDataProvider.ReportingStrings.ReportStrings.ID.PROJECT_TYPE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("ProjectStatus", new OfsDataProvider.DataSetInternalField("ProjectStatus", OfsDataProvider.ReportingStrings.ReportStrings.ID.PROJECT_STATUS, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("SpecifierPlanNumber", new OfsDataProvider.DataSetInternalField("SpecifierPlanNumber", OfsDataProvider.ReportingStrings.ReportStrings.ID.SPECIFIER_PLAN_NUMBER, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DesignServiceTicket", new OfsDataProvider.DataSetInternalField("DesignServiceTicket", OfsDataProvider.ReportingStrings.ReportStrings.ID.DESIGN_SERVICE_TICKET, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DesignServiceTicketStatus", new OfsDataProvider.DataSetInternalField("DesignServiceTicketStatus", OfsDataProvider.ReportingStrings.ReportStrings.ID.DESIGN_SERVICE_TICKET_STATUS, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DesignService", new OfsDataProvider.DataSetInternalField("DesignService", OfsDataProvider.ReportingStrings.ReportStrings.ID.DESIGN_SERVICE, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("DesignServiceTicketDesigner", new OfsDataProvider.DataSetInternalField("DesignServiceTicketDesigner", OfsDataProvider.ReportingStrings.ReportStrings.ID.DESIGN_SERVICE_TICKET_DESIGNER, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			this.containedFields.Add("RequestedFinish", new OfsDataProvider.DataSetInternalField("RequestedFinish", OfsDataProvider.ReportingStrings.ReportStrings.ID.REQUESTED_FINISH, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			// ActualFinish is the last slot that uses the shared JOB_INFORMATION_DESC description
			// ID.
			this.containedFields.Add("ActualFinish", new OfsDataProvider.DataSetInternalField("ActualFinish", OfsDataProvider.ReportingStrings.ReportStrings.ID.ACTUAL_FINISH, OfsDataProvider.ReportingStrings.ReportStrings.ID.JOB_INFORMATION_DESC, typeof(string), string.Empty));
			// This registration switches back to a description ID of its own, like the slots
			// registered before the location block.
			this.containedFields.Add("ApplicationProduct", new OfsDataProvider.DataSetInternalField("ApplicationProduct", OfsDataProvider.ReportingStrings.ReportStrings.ID.APPLICATION_PRODUCT, OfsDataProvider.ReportingStrings.ReportStrings.ID.APPLICATION_PRODUCT_DESC, typeof(string), string.Empty));
			// false is a bool literal, so the boxed start value matches typeof(bool) and the
			// ReferenceMergeWarning getter's unbox.
			this.containedFields.Add("ReferenceMergeWarning", new OfsDataProvider.DataSetInternalField("ReferenceMergeWarning", OfsDataProvider.ReportingStrings.ReportStrings.ID.REFERENCE_MERGE_WARNING, OfsDataProvider.ReportingStrings.ReportStrings.ID.REFERENCE_MERGE_WARNING_DESC, typeof(bool), false));

		}

		/// <summary>
		/// Builds a separate row with the same values. this() first creates a fresh set of slot
		/// objects, then each property is read from rowToCopy and written here, so the two rows do
		/// not share slots and later edits to one do not show in the other. Strings are immutable
		/// and the other values are value types, so copying them through the properties is enough.
		/// A null rowToCopy throws NullReferenceException on the first read.
		/// </summary>
		public JobDataRow(JobDataRow rowToCopy) : this()
		{
			// Copying goes through the typed properties, so each value is unboxed from the source
			// slot and boxed again into this row's slot; a source slot whose object does not match
			// the property type throws at its line instead of being copied as is.
			this.JobName = rowToCopy.JobName;
			this.JobLabel1 = rowToCopy.JobLabel1;
			this.JobLabel2 = rowToCopy.JobLabel2;
			this.JobLabel3 = rowToCopy.JobLabel3;
			this.JobLabel4 = rowToCopy.JobLabel4;
			this.JobLabel5 = rowToCopy.JobLabel5;
			this.JobLabel6 = rowToCopy.JobLabel6;
			this.JobLabel7 = rowToCopy.JobLabel7;
			this.JobLabel8 = rowToCopy.JobLabel8;
			this.JobLabel9 = rowToCopy.JobLabel9;
			this.JobLabel10 = rowToCopy.JobLabel10;
			this.JobLabel11 = rowToCopy.JobLabel11;
			this.JobLabel12 = rowToCopy.JobLabel12;
			this.JobLabel13 = rowToCopy.JobLabel13;
			this.JobLabel14 = rowToCopy.JobLabel14;
			this.JobLabel15 = rowToCopy.JobLabel15;
			this.JobLabel16 = rowToCopy.JobLabel16;
			// The value slots are copied after all the labels. Order does not matter for the
			// result, because each assignment touches only its own slot.
			this.JobValue1 = rowToCopy.JobValue1;
			this.JobValue2 = rowToCopy.JobValue2;
			this.JobValue3 = rowToCopy.JobValue3;
			this.JobValue4 = rowToCopy.JobValue4;
			this.JobValue5 = rowToCopy.JobValue5;
			this.JobValue6 = rowToCopy.JobValue6;
			this.JobValue7 = rowToCopy.JobValue7;
			this.JobValue8 = rowToCopy.JobValue8;
			this.JobValue9 = rowToCopy.JobValue9;
			this.JobValue10 = rowToCopy.JobValue10;
			this.JobValue11 = rowToCopy.JobValue11;
			this.JobValue12 = rowToCopy.JobValue12;
			this.JobValue13 = rowToCopy.JobValue13;
			this.JobValue14 = rowToCopy.JobValue14;
			this.JobValue15 = rowToCopy.JobValue15;
			this.JobValue16 = rowToCopy.JobValue16;
			this.LicenseStatus_WallPanels = rowToCopy.LicenseStatus_WallPanels;
			this.SoftwareVersion = rowToCopy.SoftwareVersion;
			this.Designer = rowToCopy.Designer;
			this.DateValueOne = rowToCopy.DateValueOne;
			this.DateValueTwo = rowToCopy.DateValueTwo;
			this.DateLabelOne = rowToCopy.DateLabelOne;
			this.DateLabelTwo = rowToCopy.DateLabelTwo;
			this.LastJobSaveDate = rowToCopy.LastJobSaveDate;
			this.BuildingCode_Name = rowToCopy.BuildingCode_Name;
			this.BuildingCode_Class = rowToCopy.BuildingCode_Class;
			// The short value is copied as is, so a source row that never set it passes its -1
			// start value on to the copy.
			this.BuildingCode_ImportanceLevel = rowToCopy.BuildingCode_ImportanceLevel;
			this.MMDLPath = rowToCopy.MMDLPath;
			this.RoofTrussMaterialsScheme = rowToCopy.RoofTrussMaterialsScheme;
			this.FloorTrussMaterialsScheme = rowToCopy.FloorTrussMaterialsScheme;
			// Only the float values are copied here. The extra arguments registered on the bracing
			// slots come from this() on the new row, not from rowToCopy.
			this.BracingCapacityXAxis = rowToCopy.BracingCapacityXAxis;
			this.BracingCapacityYAxis = rowToCopy.BracingCapacityYAxis;
			this.LocationName = rowToCopy.LocationName;
			this.LocationType = rowToCopy.LocationType;
			this.LocationParent = rowToCopy.LocationParent;
			this.LocationAddressLineOne = rowToCopy.LocationAddressLineOne;
			this.LocationAddressLineTwo = rowToCopy.LocationAddressLineTwo;
			this.LocationCity = rowToCopy.LocationCity;
			this.LocationState = rowToCopy.LocationState;
			this.LocationZipPostal = rowToCopy.LocationZipPostal;
			this.LocationPhone = rowToCopy.LocationPhone;
			this.LocationStoreNumber = rowToCopy.LocationStoreNumber;
			this.DealerName = rowToCopy.DealerName;
			// The int is copied as is, so a -1 in the source stays -1 in the copy.
			this.DealerNumber = rowToCopy.DealerNumber;
			this.DealerAddressOne = rowToCopy.DealerAddressOne;
			this.DealerAddressTwo = rowToCopy.DealerAddressTwo;
			this.DealerCity = rowToCopy.DealerCity;
			this.DealerState = rowToCopy.DealerState;
			this.DealerPostalCode = rowToCopy.DealerPostalCode;
			this.DealerPhoneNumber = rowToCopy.DealerPhoneNumber;
			this.BuilderName = rowToCopy.BuilderName;
			this.BuilderCustomerNumber = rowToCopy.BuilderCustomerNumber;
			this.BuilderStatus = rowToCopy.BuilderStatus;
			this.BuilderProjectsPerYear = rowToCopy.BuilderProjectsPerYear;
			this.BuilderAddressOne = rowToCopy.BuilderAddressOne;
			this.BuilderAddressTwo = rowToCopy.BuilderAddressTwo;
			this.BuilderCity = rowToCopy.BuilderCity;
			this.BuilderState = rowToCopy.BuilderState;
			this.BuilderPostalCode = rowToCopy.BuilderPostalCode;
			this.BuilderPhoneNumber = rowToCopy.BuilderPhoneNumber;
			this.ProjectName = rowToCopy.ProjectName;
			this.ProjectAddressOne = rowToCopy.ProjectAddressOne;
			this.ProjectAddressTwo = rowToCopy.ProjectAddressTwo;
			this.PlanName = rowToCopy.PlanName;
			this.BuildingOption = rowToCopy.BuildingOption;
			this.ProjectCity = rowToCopy.ProjectCity;
			this.ProjectState = rowToCopy.ProjectState;
			this.ProjectPostalCode = rowToCopy.ProjectPostalCode;
			this.ProjectNumber = rowToCopy.ProjectNumber;
			this.PurchaseOrderNumber = rowToCopy.PurchaseOrderNumber;
			this.ProjectType = rowToCopy.ProjectType;
			this.ProjectStatus = rowToCopy.ProjectStatus;
			this.SpecifierPlanNumber = rowToCopy.SpecifierPlanNumber;
			this.DesignServiceTicket = rowToCopy.DesignServiceTicket;
			this.DesignServiceTicketStatus = rowToCopy.DesignServiceTicketStatus;
			this.DesignService = rowToCopy.DesignService;
			this.DesignServiceTicketDesigner = rowToCopy.DesignServiceTicketDesigner;
			this.RequestedFinish = rowToCopy.RequestedFinish;
			this.ActualFinish = rowToCopy.ActualFinish;
			this.ApplicationProduct = rowToCopy.ApplicationProduct;
			// This is the last assignment. Any slot added to the parameterless constructor also
			// needs a line in this list, or a copied row will hold that slot's start value instead
			// of the source's value.
			this.ReferenceMergeWarning = rowToCopy.ReferenceMergeWarning;
		}
	}
}
