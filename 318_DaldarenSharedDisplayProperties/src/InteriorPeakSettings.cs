/*
 * Serializable pair of values: whether the interior peak is on the bottom chord, and its
 * InteriorPeakStyle. The defaults are true and None. The parameterless and copy constructors apply
 * these defaults before any copying. Data in and out goes through SerializeHelper.
 */
using System;
using Daldaren.Geometry;
using Daldaren.Serialization;
using LormeNix.ModeledTruss.Details;

namespace Daldaren.Shared.DisplayProperties
{
	[Serializable] 
	public class InteriorPeakSettings : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, System.Runtime.Serialization.ISerializable
	{
		public bool IsBottomChord
		{
			get { return isBottomChord; }
			set { isBottomChord = value; }
		}

		public InteriorPeakStyle PeakStyle
		{
			get { return peakStyle; }
			set { peakStyle = value; }
		}
		/// <summary>
		/// The initializer runs in every constructor, including the deserialization one, before
		/// DataIn fills the fields.
		/// </summary>
		private bool isBottomChord = true;
		private InteriorPeakStyle peakStyle;

		public InteriorPeakSettings()
			: base()
		{ 
			this.InitializeDefaultValues();
		}

		/// <summary>
		/// Sets both values directly, without InitializeDefaultValues.
		/// </summary>
		public InteriorPeakSettings(bool bottomChord, InteriorPeakStyle style)
			: base()
		{ 
			this.isBottomChord = bottomChord;
			this.peakStyle = style;
		}

		/// <summary>
		/// this() applies the defaults first, then both values are copied from src. src must not be
		/// null.
		/// </summary>
		public InteriorPeakSettings(InteriorPeakSettings src) : this()
		{
			this.isBottomChord = src.IsBottomChord;
			this.peakStyle = src.PeakStyle;
		}

		public override void InitializeDefaultValues()
		{
			this.isBottomChord = true;
			this.peakStyle = InteriorPeakStyle.None;
		}

#region "IPersist, ISerialize implementation"

		protected InteriorPeakSettings(System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		[System.Security.Permissions.SecurityPermission(
			 System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
		public virtual void GetObjectData(
			System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context)
		{
			// Writes through SerializeHelper, and the deserialization constructor reads back
			// through the same helper.
			SerializeHelper.DataOut(this, info, context);
		}
#endregion
	}
}
