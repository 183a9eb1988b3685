using System;
using System.Runtime.Serialization;
using Daldaren.Serialization;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Base class for wall properties display classes.
	/// </summary>
	[Serializable]
	public class WallComponentProperties : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
	{
		#region Constructors
		public WallComponentProperties()
		{
		}
		
		/// <summary>
		/// The copy constructor copies nothing because the class holds no fields of its own.
		/// </summary>
		public WallComponentProperties( WallComponentProperties props )
		{
		}
		#endregion
		
		#region Initialization
		
		
		public override void InitializeDefaultValues()
		{
		}
		
		/// <summary>
		/// De-serialization constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		private WallComponentProperties( SerializationInfo info, StreamingContext context )
		{
			// Fields are read back by the shared helper, so this constructor sets no defaults
			// itself; anything missing from the stream keeps the field initializer or type
			// default.
			SerializeHelper.DataIn( this, info, context );
		}
		
		/// <summary>
		/// Implements ISerializable
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			// Writing goes through the same helper as reading, so a field added here must also be
			// readable by the deserialization constructor.
			SerializeHelper.DataOut( this, info, context );
		}
		#endregion
	}
}
