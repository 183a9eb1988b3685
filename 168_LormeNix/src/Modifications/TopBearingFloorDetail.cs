using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Utilities;
using LormeNix.ModeledTruss.Details;


namespace LormeNix.Modifications
{
	/// <summary>
	/// Settings for the truss end where it bears on its top chord. Copy() sets every field one by
	/// one, so a new field must be added there too or copies will silently drop it.
	/// </summary>
	[Serializable]
	public class TopBearingFloorDetail : ICloneable, ISerializable
	{
		/// <summary>
		/// The width of the bearing block.
		/// </summary>
		private float		bearingSize;
		/// <summary>
		/// The distance between the back of the bearing block to the end of the truss.
		/// </summary>
		private float		gapDistance;
		/// <summary>
		/// The number of plys on which to line the first truss a room to bearing condition  (only used when the gap is 0).
		/// </summary>
		private int			topPlies;
		/// <summary>
		/// Question: Add a box at the end of the Tc?
		/// </summary>
		private bool		autoTrimAdditionalTC;
		/// <summary>
		/// The additional distance over and above the gap, if the first through web hits the fixed bearing too close or as determined by the "minimum last web distance" field.
		/// </summary>
		private float		bcHoldBack;
		/// <summary>
		/// Measures the BC holdback from the top of the bearing condition or at the bearing contact.
		/// </summary>
		private bool		measureFromTop;
		/// <summary>
		/// The distance the web should be from the back of the bearing block when the web is triggered.
		/// </summary>
		private float		blockLocation;
		/// <summary>
		/// The first web should be at 45 degrees to the webs on the bottom chord else it will be at 90 degrees.
		/// </summary>
		private bool		websAt45Degrees;
		/// <summary>
		/// If set, webs will be included at the end of the first web that is the same as the hips.
		/// </summary>
		private bool		includeVertAtEndOfFirstWeb = true;
		/// <summary>
		/// The length the webs will be doubled after.
		/// </summary>
		private float		doubleTCLength;
		/// <summary>
		/// If the double TC is cut to vertical - this option will add a vertical at the end of the top chord and continue the webs down from the end of the double top chord.
		/// </summary>
		private bool		addVerticalAtEndDoubleTC;
		/// <summary>
		/// Length of horizontal of first web - used when "webs at 45 degrees" condition is used.
		/// </summary>
		private float		firstDiagonalHorizontalLength;
		/// <summary>
		/// The number of 2x4 blocks to be included behind and at the top of the bearing condition.
		/// </summary>
		private int			blockQuantity;
		/// <summary>
		/// The material of the 2x4 blocks to be included behind and at the top of the bearing condition.
		/// </summary>
		[NonSerialized]private IMaterial blockMaterial;
		/// <summary>
		/// Only the material Id is stored, because blockMaterial is not serialized; after loading,
		/// the BlockMaterial getter uses this Id to find the material again.
		/// </summary>
		private Guid blockMaterialID;
		/// <summary> 
		/// A flag that indicates whether to cut the bottom chord to vertical or to 60 degrees.  This only applies when using the AddVertAtEndofFirstWeb feature.  If both are false, 
		/// the TC will be left alone at the end of the truss for the first web.
		/// </summary>
		private bool cutLowerTCToVertical;
		/// <summary>
		/// The bearing wall connection angle for an acute condition: the angle marked at the end of the top chord of the hip (1.5708 rads).
		/// </summary>
		private float bearingWallConnectionAngleAcuteDefault = 1.5707964f;
		
		/// <summary>
		/// Copy() and Clone() share this reference with the source and do not copy the object
		/// itself, so a change made through one detail is seen by the other.
		/// </summary>
		private TopKeyBearing topKeyBearingCondition;

		/// <summary>
		/// A flag that indicates whether to cut the bottom chord to vertical or to 60 degrees.  This only applies when using the AddVertAtEndofFirstWeb feature.  If both are false, 
		/// the TC will be left alone at the end of the truss for the first web.
		/// </summary>
		public bool CutLowerTCToVertical
		{
			get { return this.cutLowerTCToVertical;}
			set	{	this.cutLowerTCToVertical = value;}
		}
		/// <summary>
		/// The bearing wall connection angle for an acute condition (for cut hips only): the angle marked at the end of the top chord of the hip.	
		/// </summary>
		public float BearingWallConnectionAngleAcuteDefault
		{
			get { return this.bearingWallConnectionAngleAcuteDefault; }
			set { this.bearingWallConnectionAngleAcuteDefault = value; }
		}

		#region Properties

		public float BearingSize
		{
			get { return bearingSize; }
			set { bearingSize = value; }
		}
	
		/// <summary>
		/// The distance between the back of the bearing block to the end of the truss.
		/// </summary>
		public float GapDistance
		{
			get { return gapDistance; }
			set { gapDistance = value; }
		}
	
		/// <summary>
		/// The number of plys on which to line the first truss a room to bearing condition  (only used when the gap is 0).
		/// </summary>
		public int TopPlies
		{
			get { return topPlies; }
			set { topPlies = value; }
		}
	
		public bool AutoTrimAdditionalTC
		{
			get { return autoTrimAdditionalTC; }
			set { autoTrimAdditionalTC = value; }
		}
	
		public float BcHoldBack
		{
			get { return bcHoldBack; }
			set { bcHoldBack = value; }
		}
	
		public bool	MeasureFromTop
		{
			get { return measureFromTop; }
			set { measureFromTop = value; }
		}
	
		public float BlockLocation
		{
			get { return blockLocation; }
			set { blockLocation = value; }
		}
	
		public bool	WebsAt45Degrees
		{
			get { return websAt45Degrees; }
			set { websAt45Degrees = value; }
		}

		/// <summary>
		/// If set, webs will be included at the end of the first web that is the same as the hips.
		/// </summary>
		public bool IncludeVertAtEndOfFirstWeb
		{
			get { return includeVertAtEndOfFirstWeb; }
			set { includeVertAtEndOfFirstWeb = value; }
		}

		public float DoubleTCLength
		{
			get { return doubleTCLength; }
			set { doubleTCLength = value; }
		}
	
		/// <summary>
		/// If the double TC is cut to vertical - this option will add a vertical at the end of the top chord and continue the webs down from the end of the double top chord.
		/// </summary>
		public bool	AddVerticalAtEndDoubleTC
		{
			get { return addVerticalAtEndDoubleTC; }
			set { addVerticalAtEndDoubleTC = value; }
		}
	
		public float FirstDiagonalHorizontalLength
		{
			get { return firstDiagonalHorizontalLength; }
			set { firstDiagonalHorizontalLength = value; }
		}
	
		/// <summary>
		/// The count of the number of 2x4 blocks to be included behind the bearing condition.
		/// </summary>
		public int BlockQuantity
		{
			get { return blockQuantity; }
			set { blockQuantity = value; }
		}
	
		/// <summary>
		/// The material of the 2x4 blocks to be included behind the bearing condition.
		/// </summary>
		public IMaterial BlockMaterial
		{
			get
			{
				// After deserialization blockMaterial is null, so the first read looks it up from
				// blockMaterialID and caches the result. A material that cannot be found is looked
				// up again on every read.
				if ( null == this.blockMaterial )
				{
					this.blockMaterial = MaterialDeserializeUtils.GetSerializedMaterial( blockMaterial, blockMaterialID );
				}
					return this.blockMaterial;
			}
			set 
			{ 
				this.blockMaterial = value;
				// The Id is kept in step with the material so that saving writes the right Id;
				// setting null stores Guid.Empty.
				if (this.blockMaterial != null)
				{
					this.blockMaterialID = this.blockMaterial.Id;
				}
				else
				{
					this.blockMaterialID = Guid.Empty;
				}
			}
		}

		public Guid BlockMaterialID
		{
			get { return blockMaterialID; }
		}

		public TopKeyBearing TopKeyBearingCondition
		{
			get
			{
				return this.topKeyBearingCondition;
			}
			set
			{ 
				this.topKeyBearingCondition = value;
			}
		}
		#endregion Properties

		public TopBearingFloorDetail()
		{
			// Set defaults.
			this.includeVertAtEndOfFirstWeb = true;
		}
	
		#region ICloneable Members

		public virtual object Clone()
		{
			// This is a shallow copy, so blockMaterial and topKeyBearingCondition stay shared with
			// the source object.
			return this.MemberwiseClone();
		}

		#endregion

		#region ISerializable Members

		/// <summary>
		/// The default is set before the fields are filled, so a stream that has no value for this
		/// field still loads as true, the same as a new object.
		/// </summary>
		public TopBearingFloorDetail( SerializationInfo	info, StreamingContext	context )
		{ 
			// Set defaults.
			this.includeVertAtEndOfFirstWeb = true;
			SerializationHelper.SetFields( this, info, context );
		}
		
		void ISerializable.GetObjectData ( SerializationInfo	info, StreamingContext context )
		{
			SerializationHelper.GetFieldData( this, info, context );
		}

		public virtual void Copy(TopBearingFloorDetail from)
		{
			// If from is null or is this same object, nothing is copied and the object is left
			// unchanged.
			if ((from == null) || (this == from))
				return;
			
			this.BearingSize					= from.BearingSize;
			this.GapDistance					= from.GapDistance;
			this.TopPlies						= from.TopPlies;
			this.AutoTrimAdditionalTC			= from.AutoTrimAdditionalTC;
			this.BcHoldBack						= from.BcHoldBack;
			this.MeasureFromTop					= from.MeasureFromTop;
			this.BlockLocation					= from.BlockLocation;
			this.WebsAt45Degrees				= from.WebsAt45Degrees;
			this.IncludeVertAtEndOfFirstWeb		= from.IncludeVertAtEndOfFirstWeb;
			this.DoubleTCLength					= from.DoubleTCLength;
			this.AddVerticalAtEndDoubleTC		= from.AddVerticalAtEndDoubleTC;
			this.FirstDiagonalHorizontalLength	= from.FirstDiagonalHorizontalLength;
			this.BlockQuantity					= from.BlockQuantity;
			// This and the next field are assigned directly, so they bypass their properties; the
			// result is the same because those setters only store the value.
			this.bearingWallConnectionAngleAcuteDefault	= from.bearingWallConnectionAngleAcuteDefault;
			this.cutLowerTCToVertical			= from.cutLowerTCToVertical;
			// Assigning through the property also updates blockMaterialID. Reading
			// from.BlockMaterial can trigger its lazy lookup first.
			this.BlockMaterial					= from.BlockMaterial;
			this.TopKeyBearingCondition			= from.TopKeyBearingCondition;
		}
	#endregion
	}
}
