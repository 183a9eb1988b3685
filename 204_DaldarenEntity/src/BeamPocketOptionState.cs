/*
 * State object for beam pocket options that holds no data beyond its base. Both directions of
 * ISerializable are handed to SerializeHelper, which reads or writes this object through the
 * SerializationInfo.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces.Options;

namespace Daldaren.Entity
{
	[Serializable]
	public class BeamPocketOptionState : OptionModifyState, IPersist, ISerializable
	{
		#region Constructors
		protected BeamPocketOptionState()
		{
		}

		public BeamPocketOptionState(IOptionModify entity) : base(entity)
		{
		}

		#endregion

		#region ISerializable Members

		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut( this, info, context );
		}

		protected BeamPocketOptionState(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn( this, info, context );
		}

		#endregion ISerializable Members



		/// <summary>
		/// Only one modification ID is defined: Properties, with value 0.
		/// </summary>
		public enum  ModificationID
		{
			Properties = 0
		}
	}
}
