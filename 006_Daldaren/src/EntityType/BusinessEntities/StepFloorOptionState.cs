/*
 * Records state for a step-floor option modification and serializes it. Both standard
 * serialization paths hand the work to SerializeHelper: GetObjectData writes through DataOut, and
 * the serialization constructor reads through DataIn. OnDeserialization does nothing, so no fields
 * are fixed up after the whole object graph is restored.
 */
using System;
using System.Runtime.Serialization;
using Daldaren.DisplayProperties;
using Daldaren.Entity;
using Daldaren.Serialization;
using Daldaren.Geometry;
using Daldaren.Interfaces;
using Daldaren.ServiceManager;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Options;
using Daldaren.Shared;
using Daldaren.Utilities;

namespace Daldaren.EntityType.BusinessEntities
{
	[Serializable]
	public class StepFloorOptionState : OptionModifyState, IPersist, System.Runtime.Serialization.ISerializable, IDeserializationCallback
	{
		protected StepFloorOptionState()
		{
		}
		
		public StepFloorOptionState (IOptionModify entity) : base (entity)
		{
		}
		virtual public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut (this, info, context);
		}
		/// <summary>
		/// This constructor does not pass an entity to the base class; whatever the base holds must
		/// come from DataIn.
		/// </summary>
		protected StepFloorOptionState(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn (this, info, context);
		}
		virtual public void OnDeserialization (object sender)
		{
		}
		// ---- types ------
		public enum ModificationID { StepFloorProperties, Points, LayoutStartPoint }
	}
}
