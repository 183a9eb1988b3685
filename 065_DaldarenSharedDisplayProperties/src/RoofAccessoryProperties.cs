using System
	;
using System.Runtime.Serialization;
using Daldaren.Interfaces;
using Daldaren.Materials;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Serialization;
using LormeNix.DisplayProperties;
using Daldaren.SuiteHelpers;

namespace Daldaren.Shared.DisplayProperties
{
	#region Serialization readme
	[Serializable()]
	#endregion
	public class RoofAccessoryProperties : PropertiesBase, IPersist, ISerializable, IDeserializationCallback
	{
		private RoofAccessoryDirection orientation = RoofAccessoryDirection.Square;
		private RoofAccessoryJustification justification = RoofAccessoryJustification.Center;
		private LineSeg3D referenceLineSeg3D = new LineSeg3D();
		private Plane3D plane;
		private NonDesignMaterialSelection _roofAccessoryMaterial;
		private ConnectorActivity connectorGeneration;

		public float MemberWidth 
		{
			get
			{
				// The width is zero when no instance material is picked; ActualWidth is read as
				// imperial fractional and converted to internal units.
				if(RoofAccessoryMaterial.SelectedInstanceMaterial != null)
				{
					return UnitsFactory.DefaultInstance.DistanceToInternal(RoofAccessoryMaterial.SelectedInstanceMaterial.ActualWidth,
						Units.LengthUnits.Inches);
				}
				return 0.0f;
			}
		}

		public RoofAccessoryDirection Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		public RoofAccessoryJustification Justification
		{
			get { return justification; }
			set { justification = value; }
		}


		public LineSeg3D ReferenceLineSeg3D
		{
			get { return referenceLineSeg3D; }
			set { referenceLineSeg3D = value; }
		}

		public LineSeg ProjectedLineSeg
		{
			get
			{
				FPoint start = new FPoint(referenceLineSeg3D[0].X, referenceLineSeg3D[0].Y);
				FPoint end   = new FPoint(referenceLineSeg3D[1].X, referenceLineSeg3D[1].Y);

				return new LineSeg(start, end);
			}
		}

		public Plane3D Plane
		{
			get { return plane; }
			set { plane = value; }
		}

		/// <summary>
		/// Represents the selected material in the material manager
		/// </summary>
		public NonDesignMaterialSelection RoofAccessoryMaterial
		{
			get
			{
                if (_roofAccessoryMaterial == null)
                {
                    // The material is created lazily as a plate selection for the root
                    // organization, so this getter never returns null.
                    _roofAccessoryMaterial = NonDesignMaterialSelection.NewInstance(MaterialApplicationCategory.Plate, Facilities.RootOrganization.Id);
                }
                return _roofAccessoryMaterial;
			}
			set
			{
				_roofAccessoryMaterial = value;
			}
		}

		/// <summary>
		/// Specifies whether or not to displayed connectors
		/// </summary>
		public ConnectorActivity ConnectorGeneration
		{
			get { return connectorGeneration; }
			set { connectorGeneration = value; }
		}

		/// <summary>
		/// Initializes a new instance of the RoofAccessoryProperties class
		/// </summary>
		public RoofAccessoryProperties()
		{
		}

		/// <summary>
		/// Initializes a new copy of the RoofAccessoryProperties class
		/// </summary>
		/// <param name="props">object we're copying from</param>
		public RoofAccessoryProperties(RoofAccessoryProperties props)
		{
			justification = props.Justification;
			orientation = props.Orientation;
			connectorGeneration = props.ConnectorGeneration;
			// Geometry is deep-copied so moving the copy's reference line or plane leaves the
			// source untouched.
			referenceLineSeg3D = new LineSeg3D(props.ReferenceLineSeg3D);
			plane = (props.Plane == null) ? null : new Plane3D(props.Plane);
			// The source getter never returns null, so a fresh material copy is always made here.
			RoofAccessoryMaterial = (props.RoofAccessoryMaterial == null) ? null : NonDesignMaterialSelection.NewInstance(props.RoofAccessoryMaterial, props.RoofAccessoryMaterial.SelectedMaterialIsFlat);
		}

		/// <summary>
		/// Initializes a new instance with the given orientation and material
		/// </summary>
		/// <param name="direction">Side product is on</param>
		/// <param name="material">material</param>
		public RoofAccessoryProperties(RoofAccessoryDirection direction, NonDesignMaterialSelection material)
		{
			Orientation = direction;
			connectorGeneration = ConnectorActivity.Never;
			// The reference line and plane keep their defaults; the plane stays null until
			// assigned.
			RoofAccessoryMaterial = NonDesignMaterialSelection.NewInstance(material, material.SelectedMaterialIsFlat);
		}

		#region Overridden PropertiesBase methods

		public override void InitializeDefaultValues()
		{
			connectorGeneration = ConnectorActivity.Never;
		}

		#endregion

		#region serialization readme
		/// <summary>
		/// RoofAccessoryProperties is serializable. It serializes and deserializes the same items.
		/// </summary>
		#endregion

		# region serialization methods
		/// <summary>
		/// Helper constructor Used when serializing object 
		/// To restore state from a stream
		/// </summary>
		/// <param name="info">serialization information</param>
		/// <param name="context">context</param>
		private RoofAccessoryProperties(SerializationInfo info, StreamingContext context)
		{
			// Field restore is delegated to SerializeHelper, which must read the same items
			// DataOut writes.
			SerializeHelper.DataIn(this, info, context);
		}

		/// <summary>
		/// Implements ISerializable to make byte stream
		/// </summary>
		/// <param name="info">holds the byte stream</param>
		/// <param name="context">the context of the serialization (unused)</param>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.DataOut(this, info, context);
		}

		/// <summary>
		/// Implements IDeserializationCallback to handle post deserialization
		/// </summary>
		public void OnDeserialization(object sender)
		{
			// After deserialization the material is swapped for its interned instance so equal
			// selections share one object; a null field is passed to Intern as it stands.
			_roofAccessoryMaterial = NonDesignMaterialSelection.Intern(_roofAccessoryMaterial);
		}

		#endregion
	}
}
