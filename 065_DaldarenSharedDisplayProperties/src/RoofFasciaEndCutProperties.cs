using System;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.LocalizedStrings;
using Daldaren.Serialization;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
	/// <summary>
	/// This class holds the fascia end cut properties common to all framers.
	/// </summary>
	[Serializable]
	public class RoofFasciaEndCutProperties : PropertiesBase, IPersist, ISerializable
	{
		#region Public enums
		/// <summary>
		/// The numeric order of these values is stored through serialization and cast from
		/// EnumPicker.CurrentData, so reordering them changes the meaning of saved data.
		/// </summary>
		public enum FasciaEndCutType
		{
			[LocDisplayName(Strings.ID.FAS_END_CUT_MITER)]
			Miter,
			[LocDisplayName(Strings.ID.FAS_END_CUT_NO_MITER)]
			NoMiter
		}
		#endregion

		#region Private Member Variables
		private RoofFasciaEndCutProperties.FasciaEndCutType collinearEndCut;
		private RoofFasciaEndCutProperties.FasciaEndCutType nonCollinearEndCut;
		private float maxFasciaLength;
		#endregion

		#region Public Properties
		public RoofFasciaEndCutProperties.FasciaEndCutType CollinearEndCut
		{
			get
			{
				return this.collinearEndCut; 
			}
			set
			{
				this.collinearEndCut = value; 
			}
		}

		public RoofFasciaEndCutProperties.FasciaEndCutType NonCollinearEndCut
		{
			get
			{
				return this.nonCollinearEndCut; 
			}
			set
			{
				this.nonCollinearEndCut = value; 
			}
		}

		public float MaxFasciaLength
		{
			get
			{
				return this.maxFasciaLength; 
			}
			set
			{
				this.maxFasciaLength = value; 
			}
		}
		#endregion

		#region Constructors
		// Default CTOR.  Initialize to default values.
		public RoofFasciaEndCutProperties()
		{
			this.InitializeDefaultValues();
		}


		// Create One
		public RoofFasciaEndCutProperties(RoofFasciaEndCutProperties props)
		{
			this.CopyProps(props);
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Initializes default values
		/// </summary>
		public override void InitializeDefaultValues()
		{
			this.collinearEndCut = FasciaEndCutType.Miter;
			this.nonCollinearEndCut = FasciaEndCutType.Miter;
			// Set the default limit for a continuous run (or longest line of collinear fascias)
			this.maxFasciaLength = UnitsFactory.DefaultInstance.DistanceToInternal(4877f, Units.LengthUnits.MM);
		}
		
		/// <summary>
		/// Update this Properties using the contained data in the IDisplayPropertiesBase.
		/// </summary>
		/// <param name="idp"></param>
		public override void Update(IDisplayPropertiesBase idp)
		{
			// Input that is not a fascia end-cut display object is ignored silently and leaves the
			// current values unchanged.
			DisplayRoofFasciaEndCutProperties fasciaCutProps = idp as DisplayRoofFasciaEndCutProperties;
			if (fasciaCutProps == null) 
				return; 

			CopyProps(fasciaCutProps.RoofFasciaEndCutProps);
		}
		#endregion

		#region Custom Serialization

		/// <summary>
		/// This constructor is added to support the custom serialization.
		/// </summary>
		private RoofFasciaEndCutProperties(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataIn(this, info, context);
		}

		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Private method to copy properties
		/// </summary>
		/// <param name="props">Properties to be copied</param>
		private void CopyProps(RoofFasciaEndCutProperties props)
		{
			this.collinearEndCut = props.CollinearEndCut;
			this.nonCollinearEndCut = props.NonCollinearEndCut;
			this.maxFasciaLength = props.MaxFasciaLength;
		}
		#endregion
	}
}
