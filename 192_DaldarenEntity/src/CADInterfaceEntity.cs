using System;
using System.Runtime.Serialization;
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Serialization;

namespace Daldaren.Entity 
{
	/// <summary>
	/// Entity holding the display properties of the CAD interface.
	/// </summary>
	[Serializable()]
	class CADInterfaceEntity : 
		EntityBase, 
		ICADInterface,
		ISerializable
	{
		#region Properties

		/// <summary>
		/// Null until set, and the default constructor does not assign it.
		/// </summary>
		private CADInterfaceProperties properties;
		public CADInterfaceProperties Properties
		{
			get
			{
				return this.properties;
			}
			set
			{
				this.properties = value;
			}
		}

		public override string EntityName
		{
			get
			{
				// Always an empty name, so this entity cannot be told apart by name.
				return "";
			}
		}

		public override string EntityTypeName
		{
			get
			{
				return "CADInterface";
			}
		}

		#endregion //Properties

		#region Constructors
		/// <summary>
		/// Constructs a Default CADInterfaceEntity.
		/// </summary>
		public CADInterfaceEntity()
			: base()
		{
		}
		#endregion //Constructors

		#region Methods

		/// <summary>
		/// Used to populate an instance of this object.
		/// </summary>
		public bool Create()
		{
			return true;
		}

		public override bool RegisterLocalMaskEnums()
		{
			// Returns false because this entity registers no local mask enums.
			return false;
		}

		#endregion //Methods

		#region Serialization

		/// <summary>
		/// Serialization constructor.  Do not call directly.
		/// </summary>
		private CADInterfaceEntity(SerializationInfo info, StreamingContext context)
		{
			// Restores fields through the shared helper; it must mirror DataOut in GetObjectData
			// or deserialized entities lose state.
			SerializeHelper.DataIn(this, info, context);
		}
		/// <summary>
		/// Serialization GetObjetData. Do not call directly.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		#endregion //Serialization

		#region Drawing Buffers

		public override DrawingBuffer GetDrawingBuffer(ViewType viewType, DrawingBufferArgs args)
		{
			// Every view gets an empty buffer, never null, so callers can draw the result without
			// a check.
			DrawingBuffer template = new DrawingBuffer();

			// Views other than Elevation and TOP fall through and also return the empty buffer.
			switch (viewType)
			{
				case ViewType.Elevation:
					{
						break;
					}
				case ViewType.TOP:
					{
						break;
					}
			}

			return template;
		}

		#endregion //Drawing Buffers
	}
}
