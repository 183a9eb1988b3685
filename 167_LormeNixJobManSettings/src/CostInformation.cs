using System;

using LormeNix.DisplayProperties;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.JobManSettings
{

	/// <summary>
	/// Information relevant to pricing the truss designs.
	/// </summary>
	[Serializable()]
	public class CostInformation : ISettingsPluginProperties, ICloneable, ISerializable
	{

		#region Data Members

		// Pricing options are Unit Cost and Markup.
		private PricingOption _pricingOption;

		// The cost/unit of lumber of the eliminators.
		private float _eliminatorCost;
		
		// The roof truss & timber unit cost information required to cost the 
		// roof & timber trusses and eliminators.
		private UnitCostInformation _roofCostInformation;

		// The floor truss unit cost information required to cost the floor trusses.
		private UnitCostInformation _floorCostInformation;

		// The PosiStrut truss unit cost information required to cost the PosiStrut trusses.
		private PosiStrutInfo _posiStrutInfo;

		// a flag to specify the costing method.  If true, calculate evelope cost
		// by summing all member cost; otherwise, calculate envelope cost by 
		// using specified unit cost and ilbf
		private bool _usePlateCost;

		// a flag to specify the costing method.  If true, cost difficulty will
		// be calculated by cost (default).  Otherwise, must know if it's a truss, endfram 
		// or valley and use costing request specified for respective product type.
		private bool _useDifficultyFactor;

		// The method with which to calculate Labor cost.
		private LaborCostOption _laborCosting;

		#endregion
		#region Settings plugin data members

		// persisted properties flags 1=state, 0=value
		private PersistedPropertiesFlags _settingFlags;

		// name of the schema file that created this class, 
		// name is case sensitive camelCasing
		private string _settingName;

		private List<TrussTypes> _trussTypes;

		#endregion
		#region Properties

		/// <summary>
		/// Gets or sets the flag as to how to calculate the selling price.
		/// </summary>
		public PricingOption PricingOption
		{
			get 
            { 
                return _pricingOption; 
            }

			set 
            { 
                _pricingOption = value;
                // Keeps the nested roof and floor cost objects in step with this option. The push
                // is skipped while either one is still null.
                if (_roofCostInformation != null)
                {
                    _roofCostInformation._pricingOption = _pricingOption;
                }

                if (_floorCostInformation != null)
                {
                    _floorCostInformation._pricingOption = _pricingOption;
                }
            }
		}//end PricingOption property

		/// <summary>
		/// Gets or sets the cost of the eliminators.
		/// </summary>
		public float EliminatorCost
		{
			get 
			{
				return _eliminatorCost; 
			}
			set 
			{ 
				_eliminatorCost = value; 
			}
		}//end EliminatorCost property

		/// <summary>
		/// Gets or sets the UnitCostInformation for roof \ timber trusses and eliminators.
		/// </summary>
		public UnitCostInformation RoofCostInformation
		{
			get 
			{
				return  _roofCostInformation; 
			}
			// Assigning a new object here does not push the current PricingOption into it. Only
			// the PricingOption setter does that.
			set 
			{ 
				_roofCostInformation = value; 
			}
		}//end RoofCostInformation property

		/// <summary>
		/// Gets or sets the UnitCostInformation for floor trusses.
		/// </summary>
		public UnitCostInformation FloorCostInformation
		{
			get 
			{
				return  _floorCostInformation; 
			}
			set 
			{ 
				_floorCostInformation = value; 
			}
		}//end FloorCostInformation property

		/// <summary>
		/// Gets or sets the PosiStrutInfo for PosiStrut trusses.
		/// </summary>
		public PosiStrutInfo PosiStrutInfo
		{
			get
			{
				return _posiStrutInfo;
			}
			set
			{
				_posiStrutInfo = value;
			}
		}//end PosiStrunInfo property

		/// <summary>
		/// Gets or sets an indication of whether to use "Plate Cost" (ture) or "Steel Cutting Cost".
		/// </summary>
		public bool UsePlateCost
		{
			get 
			{
				return _usePlateCost; 
			}
			set 
			{ 
				_usePlateCost = value; 
			}
		}//end UsePlateCost property.

		/// <summary>
		/// Gets or sets an indication of whether to use "Plate Cost" (true) or "Cost Difficulty".
		/// </summary>
		public bool UseDifficultyFactor
		{
			get 
			{
				return _useDifficultyFactor; 
			}
			set 
			{ 
				_useDifficultyFactor = value; 
			}
		}//end UseDifficultyFactor property.

		/// <summary>
		/// Gets or sets the option to specify how Labor costing is to be calculated.
		/// </summary>
		public LaborCostOption LaborCostingType
		{
			get 
			{
				return _laborCosting; 
			}
			set 
			{ 
				_laborCosting = value; 
			}
		}//end LobarCosting property

		#endregion
		#region Constructors
 
		/// <summary>
		/// Public default constructor.
		/// </summary>
		public CostInformation()
		{
			Initialize();
		}//end CostInformation() - constructor

		/// <summary>
		/// Custom deseralization aware constructor.
		/// </summary>
		public CostInformation(SerializationInfo info, StreamingContext context)
		{
			// read in any custom fields
			SerializationHelper.SetFields(this, info, context);

			// Initialize is not called by this constructor. Streams stored without a truss type
			// list get the default list here; other fields get no fallback.
			if(!SerializationHelper.ContainsName(info, "_trussTypes"))
				InitializeTrussTypes();
		}//end CostInformation() - constructor

		#endregion
		/// <summary>
		/// Custom serialization aware method.
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}//end GetObjectData()

		#region ICloneable Interface

		/// <summary>
		/// Initializes the data members to their default values.
		/// </summary>
		public void Initialize()
		{
			// This runs before the nested cost objects are created below, so on first construction
			// the setter has nothing to push into. A second Initialize call pushes into the old
			// objects, which are then replaced.
			PricingOption = LormeNix.JobManSettings.PricingOption.MarkupOption;
			EliminatorCost = 0;
			RoofCostInformation = new UnitCostInformation();
			FloorCostInformation = new UnitCostInformation();
			PosiStrutInfo = new PosiStrutInfo();
			_usePlateCost = false;
			_useDifficultyFactor = false;
			_laborCosting = LaborCostOption.Use_Engineering_Labor;
			InitializeTrussTypes();
		}//end Initialize()


		private void InitializeTrussTypes()
		{
			// A new list is built on each call, replacing any existing list. Every entry starts
			// with the same value of 1.0.
			_trussTypes = new List<TrussTypes>();
			// ALWAYS KEEP THESE IN ALPHABETICAL ORDER!
			_trussTypes.Add(new TrussTypes("ATTIC", 1.0f));
			_trussTypes.Add(new TrussTypes("CATHEDRAL", 1.0f)); 
			_trussTypes.Add(new TrussTypes("CLERESTORY", 1.0f)); 
			_trussTypes.Add(new TrussTypes("COMMON", 1.0f));
			_trussTypes.Add(new TrussTypes("DBL. FINK", 1.0f));
			_trussTypes.Add(new TrussTypes("DBL. HOWE", 1.0f));
			_trussTypes.Add(new TrussTypes("DUAL PITCH", 1.0f));
			_trussTypes.Add(new TrussTypes("FAN", 1.0f));
			_trussTypes.Add(new TrussTypes("FINK", 1.0f));
			_trussTypes.Add(new TrussTypes("FLOOR", 1.0f));
			_trussTypes.Add(new TrussTypes("GABLE", 1.0f));
			_trussTypes.Add(new TrussTypes("GIRDER", 1.0f));
			_trussTypes.Add(new TrussTypes("HOWE", 1.0f));
			_trussTypes.Add(new TrussTypes("JACK", 1.0f));
			_trussTypes.Add(new TrussTypes("KING POST", 1.0f));
			_trussTypes.Add(new TrussTypes("MONO PITCH", 1.0f));
			_trussTypes.Add(new TrussTypes("ROOF TRUSS", 1.0f));
			_trussTypes.Add(new TrussTypes("SCISSORS", 1.0f));
			_trussTypes.Add(new TrussTypes("SPECIAL", 1.0f));
			_trussTypes.Add(new TrussTypes("TRI. FINK", 1.0f));
			_trussTypes.Add(new TrussTypes("TRI. HOWE", 1.0f));
			_trussTypes.Add(new TrussTypes("VAULTED", 1.0f));
			_trussTypes.Add(new TrussTypes("WARREN", 1.0f));
		}

		/// <summary>
		/// Returns a (deep) copy of the class.
		/// </summary>
		public object Clone()
		{
			// MemberwiseClone shares the nested objects and the list with this instance. Each is
			// replaced below, so editing the clone never changes the original. These lines assume
			// the nested objects are not null.
			CostInformation clone = (CostInformation)this.MemberwiseClone();	// shallow copy
			clone.RoofCostInformation = (UnitCostInformation)this.RoofCostInformation.Clone();
			clone.FloorCostInformation = (UnitCostInformation)this.FloorCostInformation.Clone();
			clone.PosiStrutInfo = (PosiStrutInfo)this.PosiStrutInfo.Clone();
			// A fresh list with cloned entries, so that adding, removing or editing truss types on
			// either instance leaves the other alone.
			clone.TrussTypes = new List<TrussTypes>();
			foreach (TrussTypes tempTrussType in TrussTypes)
			{
				TrussTypes tempClone = (TrussTypes)tempTrussType.Clone();
				clone.TrussTypes.Add(tempClone);
			}

			return clone;
		}//end Clone()

		/// <summary>
		/// Copies the values from one object to another
		/// </summary>
		/// <param name="from"></param>
		public void Copy(CostInformation from)
		{
			if( (from == null) || (this == from) )
				return;

			// value types
			PricingOption = from.PricingOption;
			EliminatorCost = from.EliminatorCost;
			UsePlateCost = from.UsePlateCost;
			UseDifficultyFactor = from.UseDifficultyFactor;
			// Copies into the existing nested objects rather than replacing them, so references
			// already handed out see the new values.
			RoofCostInformation.Copy(from.RoofCostInformation);
			FloorCostInformation.Copy(from.FloorCostInformation);
			PosiStrutInfo.Copy(from.PosiStrutInfo);
			LaborCostingType = from.LaborCostingType;
			// The list is replaced rather than cleared, so a list previously obtained from
			// TrussTypes keeps its old entries.
			_trussTypes = new List<TrussTypes>();
			// The getter never returns null, so a source with no list yields an empty list here.
			foreach (TrussTypes tempTrussType in from.TrussTypes)
			{
				TrussTypes tempClone = (TrussTypes)tempTrussType.Clone();
				_trussTypes.Add(tempClone);
			}
		}//end Copy()

		#endregion
		#region ISettingsPluginProperties Interface

		/// <summary>
		/// gets or sets the flags used to persist this class.
		/// </summary>
		public PersistedPropertiesFlags SettingFlags
		{
			get
			{
				return _settingFlags;
			}
			set
			{
				_settingFlags = value;
			}
		}//end SettingsFlags property

		/// <summary>
		/// gets or sets the name of the settings plugin who successfully
		/// read this class from the persistence layer,
		/// </summary>
		public string SettingName
		{
			get
			{
				return _settingName;
			}
			set
			{
				_settingName = value;
			}
		}//end SettingsName property

		#endregion

		public List<TrussTypes> TrussTypes
		{
			get
			{
				// Lazily creates an empty list, so callers never get null even after the setter
				// was given null.
				if (_trussTypes == null)
				{
					_trussTypes = new List<TrussTypes>();
				}
				return _trussTypes;
			}
			set
			{
				_trussTypes = value;
			}
		}
	}//end class
}//end namespace
