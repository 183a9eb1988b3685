/*
 * Holds the automatic chord profiling settings for a truss: the top and bottom chord methods, a
 * minimum end chord length and a flip flag. InitializeDefaultValues sets the defaults, the copy
 * constructor copies all four fields, and serialization goes through SerializeHelper in both
 * directions.
 */
using System;
using System.Runtime.Serialization;

using Daldaren.Serialization;
using Daldaren.Interfaces;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable]
	public class TrussAutoProfileProperties: LormeNix.DisplayProperties.PropertiesBase, IPersist, ISerializable
	{
		private TopChordAutoProfile						topProfileMethod;
		private BottomChordAutoProfile					btmProfileMethod;
		private float									endChordMinimumLength;
		private bool									autoProfileFlip;

		/// <summary>
		/// Leaves every field at its language default (the zero enum values, 0 and false) until
		/// InitializeDefaultValues is called.
		/// </summary>
		public TrussAutoProfileProperties()
		{
		}

		public TrussAutoProfileProperties(TrussAutoProfileProperties p)
		{
			btmProfileMethod = p.btmProfileMethod;
			topProfileMethod = p.topProfileMethod;
			endChordMinimumLength = p.endChordMinimumLength;
			autoProfileFlip = p.autoProfileFlip;
		}

		#region Properties
        /// <summary>
        /// Browsable(false) hides the two chord methods from property grids, while
        /// EndChordMinimumLength and AutoProfileFlip stay visible.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
		public TopChordAutoProfile TopProfileMethod
		{
			get{return topProfileMethod;}
			set{topProfileMethod = value;}
		}
        [System.ComponentModel.Browsable(false)]
		public BottomChordAutoProfile BottomProfileMethod
		{
			get{return btmProfileMethod;}
			set{btmProfileMethod = value;}
		}

		/// <summary>
		/// Stored in internal distance units, not inches.
		/// </summary>
		public float EndChordMinimumLength
		{
			get{return endChordMinimumLength;}
			set{endChordMinimumLength = value;}
		}
		public bool AutoProfileFlip
		{
			get{return autoProfileFlip;}
			set{autoProfileFlip = value;}
		}
		#endregion
		#region Serialization
		/// <summary>
		/// Rebuilds the object during deserialization; it must stay consistent with GetObjectData,
		/// which writes through SerializeHelper.DataOut.
		/// </summary>
		private TrussAutoProfileProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this,info,context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this,info,context);
		}
		#endregion

		public override void InitializeDefaultValues()
		{
			btmProfileMethod = BottomChordAutoProfile.FollowCeilingPlanes;
			topProfileMethod = TopChordAutoProfile.FillRoofSpace;
			// Six inches, converted to internal units by the default UnitsFactory instance and
			// then narrowed from the returned value to float.
			endChordMinimumLength = (float)UnitsFactory.DefaultInstance.DistanceToInternal(6,Units.LengthUnits.Inches);
			autoProfileFlip = true;
		}
	}
}
