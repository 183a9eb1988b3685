using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.DisplayProperties
{
	/// <summary>
	/// Class to hold the values as floats to support the fields in the DirectionalDistance type.
	/// </summary>
	[Serializable]
	public class DirectionalFloats : ISerializable
	{
		#region Fields

		/// <summary>
		/// Indicates if all directions should have the same value.
		/// </summary>
		public bool IsDirectional;

		/// <summary>
		/// Indicates if the eight directions are in use (false is four directions).
		/// </summary>
		public bool IsEight;

		/// <summary>
		/// The North direction value.
		/// </summary>
		public float North;

		/// <summary>
		/// The South direction value.
		/// </summary>
		public float South;

		/// <summary>
		/// The East direction value.
		/// </summary>
		public float East;

		/// <summary>
		/// The West direction value.
		/// </summary>
		public float West;

		/// <summary>
		/// The North East direction value.
		/// </summary>
		public float NorthEast;

		/// <summary>
		/// The North West direction value.
		/// </summary>
		public float NorthWest;

		/// <summary>
		/// The South East direction value.
		/// </summary>
		public float SouthEast;

		/// <summary>
		/// The South West direction value.
		/// </summary>
		public float SouthWest;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the DirectionalFloats class.
		/// </summary>
		public DirectionalFloats()
		{
		}

		/// <summary>
		/// Initializes a new instance of the DirectionalFloats class.
		/// </summary>
		/// <param name="v">The value to assign for the North property.</param>
		public DirectionalFloats(float v)
		{
			// Only North is set; the other directions stay 0 and the mode is four directions.
			// DirectionalDistance fills IsDirectional from DoesVary, so true there means the
			// directions differ.
			this.IsDirectional = false;
			this.IsEight = false;
			this.North = v;
		}

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="df">The <see cref="DirectionalFloats"/> object to make this new object from.</param>
        public DirectionalFloats(DirectionalFloats df)
		{
			// Copies every field, so the new object can change without affecting df.
			this.IsDirectional = df.IsDirectional;
			this.IsEight = df.IsEight;
			this.North = df.North;
			this.South = df.South;
			this.East = df.East;
			this.West = df.West;
			this.NorthEast = df.NorthEast;
			this.NorthWest = df.NorthWest;
			this.SouthEast = df.SouthEast;
			this.SouthWest = df.SouthWest;
		}
        
		#endregion Constructors

		#region ISerialiazable Members

		/// <summary>
		/// Used by the Serialization process to create an object based on a SerializationInfo object.
		/// </summary>
		/// <param name="info">A SerializationInfo.</param>
		/// <param name="context">A StreamingContext.</param>
		private DirectionalFloats(SerializationInfo info, StreamingContext context)
		{
			// SerializationHelper fills the fields on deserialization. This constructor and
			// GetObjectData must stay paired so that what one writes the other reads.
			SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// Used by the serialization process to populate a SerializationInfo with the data need to serialize this object.
		/// </summary>
		/// <param name="info">A SerializationInfo.</param>
		/// <param name="context">A StreamingContext.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

		#endregion ISerialiazable Members
	}
}
