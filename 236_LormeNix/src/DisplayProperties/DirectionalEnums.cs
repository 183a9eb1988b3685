using System;
using System.Runtime.Serialization;

using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Value of a directional property, one enum per direction. The single-value constructor sets
	/// all eight fields to the same value with IsDirectional false.
	/// </summary>
	[Serializable]
	public class DirectionalEnums : ISerializable
	{
		/// <summary>
		/// Directional variables
		/// </summary>
		public bool IsDirectional;
		public bool IsEight;
		/// <summary>
		/// North variable
		/// </summary>
		public Enum North;
		/// <summary>
		/// South variable
		/// </summary>
		public Enum South;
		/// <summary>
		/// East variable
		/// </summary>
		public Enum East;
		/// <summary>
		/// West variable
		/// </summary>
		public Enum West;
		/// <summary>
		/// NorthEast variable
		/// </summary>
		public Enum NorthEast;
		/// <summary>
		/// NorthWest variable
		/// </summary>
		public Enum NorthWest;
		/// <summary>
		/// SouthEast variable
		/// </summary>
		public Enum SouthEast;
		/// <summary>
		/// SouthWest variable
		/// </summary>
		public Enum SouthWest;

		public DirectionalEnums()
		{
		}
		/// <summary>
		/// Non-directional, four-way, every direction set to enumValue.
		/// </summary>
		public DirectionalEnums(Enum enumValue)
		{
			this.IsDirectional = false;
			this.IsEight = false;

			this.North = enumValue;
			this.South = enumValue;
			this.East = enumValue;
			this.West = enumValue;
			this.NorthEast = enumValue;
			this.NorthWest = enumValue;
			this.SouthEast = enumValue;
			this.SouthWest = enumValue;
		}
		/// <summary>
		/// Copies each field; enum values are immutable, so the copy shares no mutable state with
		/// source.
		/// </summary>
		public DirectionalEnums(DirectionalEnums source)
		{
			this.IsDirectional = source.IsDirectional;
			this.IsEight = source.IsEight;

			this.North = source.North;
			this.South = source.South;
			this.East = source.East;
			this.West = source.West;
			this.NorthEast = source.NorthEast;
			this.NorthWest = source.NorthWest;
			this.SouthEast = source.SouthEast;
			this.SouthWest = source.SouthWest;
		}
		/// <summary>
		/// Serialization constructor.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		DirectionalEnums(SerializationInfo info, StreamingContext context)
		{
			// Read all values from the info structure
			// and set the properties
			SerializationHelper.SetFields(this, info, context);

			// The following is necessary because this class may have been serialized
			// using an earlier version of Directional enums that had fewer variables.
			// SerializedFields do not assume default values in this case, causing some of the
			// variables to remain null after deserialization leading to an eventual exception.
			// To work around this problem, any of the non-deserialized variables are assigned
			// a default value manually here.
			if (this.South == null)
			{
				// Directions missing from older data fall back to North. If North itself is null,
				// these stay null.
				this.South = this.North;
			}
			if (this.East == null)
			{
				this.East = this.North;
			}
			if (this.West == null)
			{
				this.West = this.North;
			}
			if (this.NorthEast == null)
			{
				this.NorthEast = this.North;
			}
			if (this.NorthWest == null)
			{
				this.NorthWest = this.North;
			}
			if (this.SouthEast == null)
			{
				this.SouthEast = this.North;
			}
			if (this.SouthWest == null)
			{
				this.SouthWest = this.North;
			}
		}
		/// <summary>
		/// Serialization method.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Call a special static method that adds all flagged
			// members to the info structure.
			SerializationHelper.GetFieldData(this, info, context);
		}
	}
}
