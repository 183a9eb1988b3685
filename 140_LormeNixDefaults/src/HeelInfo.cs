/*
 * Records the heel state for the left and right ends: solve and changed flags, wedge sizes, heel
 * and change types, and the consider list and member material used before. Each of the four
 * previous-object references is paired with a Guid holding its Id; the references are marked
 * [NonSerialized] and the Guids are not, and the setters keep each pair in step. Initialize resets
 * everything, Copy takes both the references and the Guids, and Clone makes a shallow copy that
 * shares the referenced objects. Deserialization calls Initialize before SerializationHelper sets
 * the fields.
 */
using System;
using LormeNix.Foundation.Utilities.Serialization;
using System.Runtime.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Defaults
{
	/// <summary>
	/// Summary description for HeelInfo.
	/// </summary>
	[Serializable]
	public class HeelInfo : ICloneable, ISerializable
	{
		#region Member Variables

		private bool	solveLeftHeel;
		private bool	solveRightHeel;
		private bool	leftHeelChanged;
		private bool	rightHeelChanged;
		private float	leftWedgeSize;
		private float	rightWedgeSize;
		private HeelType leftHeelType;
		private HeelType rightHeelType;
		private ChangeHeelType leftHeelChangeType;
		private ChangeHeelType rightHeelChangeType;
		/// <summary>
		/// Each of these four references is paired with one of the Guid fields below, which are not
		/// marked [NonSerialized].
		/// </summary>
		[NonSerialized]
		private IConsiderList considerListLeftPrevious;
		[NonSerialized]
		private IConsiderList considerListRightPrevious;
		[NonSerialized]
		private IMemberMaterial leftPreviousMaterial;
		[NonSerialized]
		private IMemberMaterial rightPreviousMaterial;
		/// <summary>
		/// These IDs have no setter; they are written by the matching reference setters, Initialize
		/// and Copy.
		/// </summary>
		private Guid	considerListLeftPreviousID = Guid.Empty;
		private Guid	considerListRightPreviousID = Guid.Empty;
		private Guid	leftPreviousMaterialID = Guid.Empty;
		private Guid	rightPreviousMaterialID = Guid.Empty;

		#endregion

		#region Member Properties

		public bool SolveLeftHeel
		{
			get
			{
				return solveLeftHeel;
			}
			set
			{
				solveLeftHeel = value;
			}
		}

		public bool SolveRightHeel
		{
			get
			{
				return solveRightHeel;
			}
			set
			{
				solveRightHeel = value;
			}
		}

		public bool LeftHeelChanged
		{
			get
			{
				return leftHeelChanged;
			}
			set
			{
				leftHeelChanged = value;
			}
		}

		public bool RightHeelChanged
		{
			get
			{
				return rightHeelChanged;
			}
			set
			{
				rightHeelChanged = value;
			}
		}

		public float LeftWedgeSize
		{
			get
			{
				return leftWedgeSize;
			}
			set
			{
				leftWedgeSize = value;
			}
		}

		public float RightWedgeSize
		{
			get
			{
				return rightWedgeSize;
			}
			set
			{
				rightWedgeSize = value;
			}
		}

		public IConsiderList ConsiderListLeftPrevious
		{
			get { return this.considerListLeftPrevious; }
			set 
			{ 
				// Assigning a list also records its Id, and assigning null clears the ID to
				// Guid.Empty.
				if (value != null)
				{
					this.considerListLeftPrevious = value;					
					this.considerListLeftPreviousID = this.considerListLeftPrevious.Id;			
				}
				else
				{
					this.considerListLeftPrevious	= null;
					this.considerListLeftPreviousID = Guid.Empty;
				}
            }
        }

		public IConsiderList ConsiderListRightPrevious
		{
			get { return this.considerListRightPrevious; }
			set 
			{ 
				if (value != null)
				{
					this.considerListRightPrevious = value;					
					this.considerListRightPreviousID = this.considerListRightPrevious.Id;			
				}
				else
				{
					this.considerListRightPrevious	= null;
					this.considerListRightPreviousID = Guid.Empty;
				}		
			}
		}

		public IMemberMaterial LeftPreviousMaterial
		{
			get 
			{ 
				return this.leftPreviousMaterial; 
			}
			set 
			{
				// This works like the consider list setters: the material's Id is stored beside
				// it, and null clears it to Guid.Empty.
				if(value != null)
				{
					this.leftPreviousMaterial = value;
					this.leftPreviousMaterialID = this.leftPreviousMaterial.Id;	
				}
				else
				{
					this.leftPreviousMaterial = null;
					this.leftPreviousMaterialID = Guid.Empty;
				}
			}
		}

		public IMemberMaterial RightPreviousMaterial
		{
			get 
			{ 
				return this.rightPreviousMaterial; 
			}
			set 
			{
				if(value != null)
				{
					this.rightPreviousMaterial = value;
					this.rightPreviousMaterialID = this.rightPreviousMaterial.Id;	
				}
				else
				{
					this.rightPreviousMaterial = null;
					this.rightPreviousMaterialID = Guid.Empty;
				}
			}
		}

		public Guid ConsiderListLeftPreviousID
		{
			get
			{
				return this.considerListLeftPreviousID;
			}
		}

		public Guid ConsiderListRightPreviousID
		{
			get
			{
				return this.considerListRightPreviousID;
			}
		}

		public Guid LeftPreviousMaterialID
		{
			get
			{
				return this.leftPreviousMaterialID;
			}
		}

		public Guid RightPreviousMaterialID
		{
			get
			{
				return this.rightPreviousMaterialID;
			}
		}

		public HeelType LeftHeelType
		{
			get
			{
				return leftHeelType;
			}
			set
			{
				leftHeelType = value;
			}
		}

		public HeelType RightHeelType
		{
			get
			{
				return rightHeelType;
			}
			set
			{
				rightHeelType = value;
			}
		}

		public ChangeHeelType LeftHeelChangeType
		{
			get
			{
				return leftHeelChangeType;
			}
			set
			{
				leftHeelChangeType = value;
			}
		}

		public ChangeHeelType RightHeelChangeType
		{
			get
			{
				return rightHeelChangeType;
			}
			set
			{
				rightHeelChangeType = value;
			}
		}
		#endregion

		#region Constructors

		public HeelInfo()
		{
			Initialize();
		}

		protected HeelInfo(SerializationInfo info, StreamingContext context)
		{
			// Initialize runs before SetFields, so any field the helper does not set keeps its
			// reset value.
			Initialize();
			SerializationHelper.SetFields(this, info, context);
		}

		public virtual void Initialize()
		{
			// Both ends reset to not solved, unchanged, zero wedge size, HT_UNKNOWN heel type and
			// CT_GEOMETRY change type.
			this.SolveLeftHeel			= false;
			this.SolveRightHeel			= false;
			this.LeftHeelChanged		= false;
			this.RightHeelChanged		= false;
			this.LeftWedgeSize			= 0f;
			this.RightWedgeSize			= 0f;
			this.LeftHeelType			= HeelType.HT_UNKNOWN;
			this.RightHeelType			= HeelType.HT_UNKNOWN;
			this.LeftHeelChangeType		= ChangeHeelType.CT_GEOMETRY;
			this.RightHeelChangeType	= ChangeHeelType.CT_GEOMETRY;
			// The consider lists are cleared through their fields and the materials through their
			// setters, and both routes leave the reference null and the ID Guid.Empty.
			this.considerListLeftPrevious = null;
			this.considerListLeftPreviousID = Guid.Empty;
			this.considerListRightPrevious = null;
			this.considerListRightPreviousID = Guid.Empty;
			this.LeftPreviousMaterial = null;
			this.RightPreviousMaterial = null;
		}
		#endregion

		#region ISerializable Members

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			GetObjectData(info, context);
		}

		protected virtual void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.GetFieldData(this,info, context);
		}

		#endregion

		#region ICloneable Members
		
		public virtual object Clone()
		{
			// The clone is shallow: it shares the previous consider lists and materials with this
			// object, while its Guids and value fields are its own copies.
			return this.MemberwiseClone();
		}
		#endregion

		#region Copy

		public virtual void Copy(HeelInfo from)
		{
			// A null source or self leaves this object unchanged.
			if(from==null || this==from)
			{
				return;
			}

			this.SolveLeftHeel			= from.SolveLeftHeel;
			this.SolveRightHeel			= from.SolveRightHeel;
			this.LeftHeelChanged		= from.LeftHeelChanged;
			this.RightHeelChanged		= from.RightHeelChanged;
			this.LeftWedgeSize			= from.LeftWedgeSize;
			this.RightWedgeSize			= from.RightWedgeSize;
			this.LeftHeelType			= from.LeftHeelType;
			this.RightHeelType			= from.RightHeelType;
			this.LeftHeelChangeType		= from.LeftHeelChangeType;
			this.RightHeelChangeType	= from.RightHeelChangeType;
			// Each reference is set through its property, which rewrites the ID from the object,
			// and the next line then copies the source's ID field directly. For example, if the
			// source has a null ConsiderListLeftPrevious but a non-empty ID G, the setter first
			// writes Guid.Empty and the following line restores G, so the ID is kept without the
			// object.
			this.ConsiderListLeftPrevious = from.ConsiderListLeftPrevious;
			this.considerListLeftPreviousID	= from.considerListLeftPreviousID;
			this.ConsiderListRightPrevious = from.ConsiderListRightPrevious;
			this.considerListRightPreviousID = from.considerListRightPreviousID;
			this.LeftPreviousMaterial = from.LeftPreviousMaterial;
			this.leftPreviousMaterialID = from.leftPreviousMaterialID;
			this.RightPreviousMaterial = from.RightPreviousMaterial;
			this.rightPreviousMaterialID = from.rightPreviousMaterialID;
		}
		#endregion
	}
}
