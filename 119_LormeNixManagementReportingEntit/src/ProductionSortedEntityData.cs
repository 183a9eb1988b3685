/*
 * Snapshot of one entity's production sorting data. The entity id goes to the IntData base, and
 * the other 22 values are set once in the constructor and exposed through getters only, so an
 * instance does not change after construction. The values cover sort order and the truss-list
 * flag, three combination parent ids with set type, number and defining label, and the model
 * entity guid. They also cover sort and scheme names with a position within the scheme, a
 * reference, member cut-angle options, the workstation and its type, and quantity, span and ply.
 */
using System;

namespace LormeNix.Management.Reporting.Entities
{
	public class ProductionSortedEntityData : IntData
	{
		#region Private Variables
		private int _productionSortOrder;
		private bool _showOnTrussList;
		private long _mVCombinationParentId;
		private long _dORafterCombinationParentId;
		/// <summary>
		/// The four set-combination values (type, number, parent id and defining truss label) are
		/// separate arguments, each stored as passed.
		/// </summary>
		private string _setCombinationSetType;
		private int _setCombinationSetNumber;
		private long _setCombinationParentId;
		private string _setCombinationSetDefiningTrussLabel;
		private Guid _modelEntityId;
		private string _sortName;
		/// <summary>
		/// SchemeName and MultiSchemeName are separate strings with no link enforced between them,
		/// and SortOrderInScheme is an int stored as given.
		/// </summary>
		private string _schemeName;
		private string _multiSchemeName; 
		private int _sortOrderInScheme;
		private string _reference;
		/// <summary>
		/// Stored as a plain int with no range check.
		/// </summary>
		private int _memberCutAngleRangeOption;
		/// <summary>
		/// Two independent flags, each taken from its own constructor argument.
		/// </summary>
		private bool _memberBevelsSquareCutAngleIs90;
		private bool _memberMetracutBevelsSquareCutAngleIs90; 
		private string _workstation;
		private string _workstationType;
		private int _quantity;
		private double _span;
		/// <summary>
		/// Ply is an int here, while ProductionPackItemData keeps it as a double.
		/// </summary>
		private int _ply;
		#endregion Private Variables

		#region Constructors
		/// <summary>
		/// The arguments map one-to-one, in order, onto the fields. entityId is the only value not
		/// stored in this class; it goes to the base instead.
		/// </summary>
		public ProductionSortedEntityData(long entityId, int productionSortOrder, bool showOnTrussList, long mVCombinationParentId, long dORafterCombinationParentId,
			string setCombinationSetType, int setCombinationSetNumber,long setCombinationParentId, string setCombinationSetDefiningTrussLabel,
			Guid modelEntityId, string sortName, string schemeName, string multiSchemeName, int sortOrderInScheme, 
			string reference, int memberCutAngleRangeOption, bool memberBevelsSquareCutAngleIs90,bool memberMetracutBevelsSquareCutAngleIs90, 
			string workstation, string workstationType, int quantity, double span, int ply)
		: base (entityId)
		{
			_productionSortOrder = productionSortOrder;
			_showOnTrussList = showOnTrussList;
			_mVCombinationParentId = mVCombinationParentId;
			_dORafterCombinationParentId = dORafterCombinationParentId;
			_setCombinationSetType = setCombinationSetType;  
			_setCombinationSetNumber = setCombinationSetNumber;  
			_setCombinationParentId = setCombinationParentId;    
			_setCombinationSetDefiningTrussLabel = setCombinationSetDefiningTrussLabel;
			_modelEntityId = modelEntityId;
			_sortName = sortName;	   
			_schemeName = schemeName; 	  
			_multiSchemeName = multiSchemeName; 
			_sortOrderInScheme = sortOrderInScheme;
			_reference = reference;	 	  
			_memberCutAngleRangeOption = memberCutAngleRangeOption;
			_memberBevelsSquareCutAngleIs90 = memberBevelsSquareCutAngleIs90;	  
			_memberMetracutBevelsSquareCutAngleIs90 = memberMetracutBevelsSquareCutAngleIs90;
			_workstation = workstation;
			_workstationType = workstationType;
			_quantity = quantity;
			_span = span;
			_ply = ply;
		}
		#endregion Constructors

		#region Public Properties
		/// <summary>
		/// Getters only, so changing any value means building a new instance.
		/// </summary>
		public int ProductionSortOrder { get { return _productionSortOrder; } }
		public bool ShowOnTrussList { get { return _showOnTrussList; } }
		public long MVCombinationParentId { get { return _mVCombinationParentId; } }
		public long DORafterCombinationParentId { get { return _dORafterCombinationParentId; } }
		public string SetCombinationSetType { get { return _setCombinationSetType; } }
		public int SetCombinationSetNumber { get { return _setCombinationSetNumber; } }
		public long SetCombinationParentId { get { return _setCombinationParentId; } }
		public string SetCombinationSetDefiningTrussLabel { get { return _setCombinationSetDefiningTrussLabel; } }
		public Guid ModelEntityId { get { return _modelEntityId; } }
		public string SortName { get { return _sortName; } }
		public string SchemeName { get { return _schemeName; } }
		public string MultiSchemeName { get { return _multiSchemeName; } }
		public int SortOrderInScheme { get { return _sortOrderInScheme; } }
		public string Reference { get { return _reference; } }
		public int MemberCutAngleRangeOption { get { return _memberCutAngleRangeOption; } }
		public bool MemberBevelsSquareCutAngleIs90 { get { return _memberBevelsSquareCutAngleIs90; } }
		public bool MemberMetracutBevelsSquareCutAngleIs90 { get { return _memberMetracutBevelsSquareCutAngleIs90; } }
		public string Workstation { get { return _workstation; } }
		public string WorkstationType { get { return _workstationType; } }
		/// <summary>
		/// Quantity, Span and Ply come straight from the last three constructor arguments.
		/// </summary>
		public int Quantity { get { return _quantity; } }
		public double Span { get { return _span; } }
		public int Ply { get { return _ply; } }
		#endregion Public Properties
	}
}
