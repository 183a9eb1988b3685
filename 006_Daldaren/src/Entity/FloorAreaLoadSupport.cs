/*
 * Adds the area-load-support interface to floor structural load support; both constructors hand
 * their arguments straight to the base class.
 */
using System;
using Daldaren.DesignEntity;
using Daldaren.ServiceInterfaces;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Daldaren.Entity
{
	[Serializable()]
	internal class FloorAreaLoadSupport : FloorStructuralLoadSupport, IAreaLoadSupport
	{
		internal FloorAreaLoadSupport(IStructural floorStructural) : base(floorStructural)
		{
		}
		/// <summary>
		/// Used by runtime deserialization; this class declares no fields, so it has nothing of its
		/// own to restore.
		/// </summary>
		private FloorAreaLoadSupport(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
