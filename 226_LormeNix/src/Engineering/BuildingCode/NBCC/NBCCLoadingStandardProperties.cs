/*
 * Declares an empty serializable type whose serialization constructor and GetObjectData both hand
 * their work to SerializationHelper.
 */
using System;
using System.Runtime.Serialization;

using LormeNix.Foundation.Units;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Engineering.BuildingCode.NBCC
{
	/// <summary>
	/// With the error flag set to true, any reference to this type in code fails to compile.
	/// </summary>
	[ Obsolete( "NBCCLoadingStandardProperties is no longer used. Please use a derivation of the abstract LoadingStandardPropertiesNBCC", true ) ]
	[ Serializable ]
	public class NBCCLoadingStandardProperties : ISerializable
	{
		#region constructor

		//default constructor

		public NBCCLoadingStandardProperties()
		{
		}


		//copy constructor

		protected NBCCLoadingStandardProperties( LoadingStandardPropertiesNBCC src )
		{

		}

		#endregion constructor

		#region Serialization Constructor

		/// <summary>
		/// The runtime formatter calls this constructor with the stored data when it deserializes
		/// an instance.
		/// </summary>
		protected NBCCLoadingStandardProperties( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.SetFields( this, info, context );
		}

		#endregion Serialization Constructor

		#region Interface implementations

		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			SerializationHelper.GetFieldData( this, info, context );
		}

		#endregion
	}
}
