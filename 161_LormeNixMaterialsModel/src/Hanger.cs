/*
 * Represents a hanger connector as an immutable record. The constructor forwards the catalogue
 * fields to SystemMaterial and copies fifteen hanger-specific values into readonly fields, each
 * read back unchanged through a getter of matching name. No value is checked or derived, and
 * MaterialType always reports Hanger.
 */
using System;
using LormeNix.Materials.Common;

namespace LormeNix.Materials.Model
{
	public class Hanger : SystemMaterial
	{
		#region Constructor

		/// <summary>
		/// Many adjacent parameters share the float type, such as depth, flangeWidth, gaugeGirder,
		/// gaugeTruss and height, so swapped positional arguments still compile. installationGap
		/// comes last here, though its field and getter sit between image and series.
		/// </summary>
		public Hanger( MaterialKey key, string name, string description, string alias
			, ApplicationGroup applicationGroup, bool isObsolete, Guid manufacturerId
			, HangerGroupType hangerGroup, string connectorGroupName, int containerQuantity, ConnectorApplicationTypes application
			, float depth, float flangeWidth, float gaugeGirder, float gaugeTruss
			, float height, Guid imageId, string series, float weight, float width
			, float installationGap
			)
			: base( key, name, description, alias, applicationGroup, isObsolete )
		{
			_manufacturerId = manufacturerId;
			_hangerGroup = hangerGroup;
			_connectorGroupName = connectorGroupName;
			// ContainerQuantity is the only integer value; the dimensions are floats, and the
			// group and application use their own types.
			_containerQuantity = containerQuantity;
			_application = application;
			_depth = depth;
			_flangeWidth = flangeWidth;
			_gaugeGirder = gaugeGirder;
			_gaugeTruss = gaugeTruss;
			_height = height;
			// The image is referenced by Guid only; no image data is held.
			_imageId = imageId;
			_series = series;
			_weight = weight;
			_width = width;
			_installationGap = installationGap;
		}
		#endregion

		public override MaterialType MaterialType { get { return MaterialType.Hanger; } }

		public Guid ManufacturerId { get { return _manufacturerId; } }

		/// <summary>
		/// HangerGroup carries the group value, while ConnectorGroupName holds a separate free-text
		/// name; the two are stored independently.
		/// </summary>
		public HangerGroupType HangerGroup { get { return _hangerGroup; } }

		public string ConnectorGroupName { get { return _connectorGroupName; } }

		public int ContainerQuantity { get { return _containerQuantity; } }

		public ConnectorApplicationTypes Application { get { return _application; } }

		public float Depth { get { return _depth; } }

		public float FlangeWidth { get { return _flangeWidth; } }

		public float GaugeGirder { get { return _gaugeGirder; } }

		public float GaugeTruss { get { return _gaugeTruss; } }

		public float Height { get { return _height; } }

		public Guid ImageId { get { return _imageId; } }

		public float InstallationGap { get { return _installationGap; } }

		public string Series { get { return _series; } }

		public float Weight { get { return _weight; } }

		public float Width { get { return _width; } }

		#region private fields

		private readonly Guid _manufacturerId;
		private readonly HangerGroupType _hangerGroup;
		private readonly string _connectorGroupName;
		private readonly int _containerQuantity;
		private readonly ConnectorApplicationTypes _application;
		private readonly float _depth;
		private readonly float _flangeWidth;
		private readonly float _gaugeGirder;
		private readonly float _gaugeTruss;
		private readonly float _height;
		private readonly Guid _imageId;
		private readonly float _installationGap;
		private readonly string _series;
		private readonly float _weight;
		private readonly float _width;

		#endregion
	}
}
