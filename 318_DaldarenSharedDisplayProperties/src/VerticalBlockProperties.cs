using System;
using System.Runtime.Serialization;
using System.Security;
using Daldaren.Serialization;
using Daldaren.Shared;
using LormeNix.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// Holds information required for determining VBL to go on a truss.
	/// </summary>
	[Serializable]
	public class VerticalBlockProperties : PropertiesBase, IPersist, ISerializable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="VerticalBlockProperties"/> class.
		/// </summary>
		public VerticalBlockProperties()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="VerticalBlockProperties"/> class with the specified
		/// <see cref="VerticalBlockProperties"/> instance.
		/// </summary>
		public VerticalBlockProperties(VerticalBlockProperties vbpToCopy)
			: base()
		{
			// Active is the only value held, so it is the only one copied.
			this.active = vbpToCopy.Active;
		}


		/// <summary>
		/// Begins the creation of a copy of this <see cref="VerticalBlockProperties"/> object.
		/// </summary>
		/// <returns>A copy of this object.</returns>
		public VerticalBlockProperties CreateCopy()
		{
			return new VerticalBlockProperties(this);
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets if VBL is active.
		/// </summary>
		/// <value>The active.</value>
		public bool Active
		{
			get { return active; }
			set { active = value; }
		}

		#endregion Public Properties



		#region Overriden Functions

		/// <summary>
		/// Initializes the default values.
		/// </summary>
		public override void InitializeDefaultValues()
		{
			// Vertical blocking is off by default.
			active = false;
		}


		/// <summary>
		/// Deserialization constructor. SerializeHelper fills the fields.
		/// </summary>
		private VerticalBlockProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}


		#endregion

		#region Data
		private bool active;
		#endregion Data
	}
}
