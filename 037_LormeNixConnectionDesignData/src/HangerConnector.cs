/*
 * Holds the stored data for one hanger connector: title, description, four float dimensions, an
 * application type, two Guid lists and a fastener type. The fastener type is derived lazily. The
 * first read while it is still Undefined runs a keyword search over the title and description,
 * then caches the result in the field. DataEquals compares every field, including that derived
 * type, and LegacyId uses the title as the identifier.
 */
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;
using LormeNix.MaterialManagement.BusinessInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.ConnectionDesign.Data
{
	public class HangerConnector : XmlDatabaseObject
	{
		#region Private Variables

		private string _title;
		private string _description;
		private float _diameter;
		private float _length;
		private float _endDistance;
		private float _edgeDistance;
		private ConnectorApplicationType _applicationType;
		private List<Guid> _memberConnectorIdList;
		private List<Guid> _packageConnectorIdList;
		/// <summary>
		/// Undefined here means the type has not been derived yet; the FastenerType getter replaces
		/// it with GetFastenerType's result on first read.
		/// </summary>
		private FastenerTypesEnum _fastenerType;

		#endregion //Private Variables

		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		public float Diameter
		{
			get
			{
				return _diameter;
			}
			set
			{
				_diameter = value;
			}
		}

		public float Length
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
			}
		}

		public float EndDistance
		{
			get
			{
				return _endDistance;
			}
			set
			{
				_endDistance = value;
			}
		}

		public float EdgeDistance
		{
			get
			{
				return _edgeDistance;
			}
			set
			{
				_edgeDistance = value;
			}
		}

		public ConnectorApplicationType ApplicationType
		{
			get
			{
				return _applicationType;
			}

			set
			{
				_applicationType = value;
			}
		}

		public List<Guid> MemberConnectorIdList
		{
			get
			{
				return _memberConnectorIdList;
			}

			set
			{
				_memberConnectorIdList = value;
			}
		}

		public List<Guid> PackageConnectorIdList
		{
			get
			{
				return _packageConnectorIdList;
			}

			set
			{
				_packageConnectorIdList = value;
			}
		}

		public FastenerTypesEnum FastenerType
		{
			get
			{
				// GetFastenerType never returns Undefined, so the derivation runs once and is then
				// cached. Changing Title or Description afterwards does not update it unless
				// Undefined is assigned back through the setter.
				if (_fastenerType == FastenerTypesEnum.Undefined)
				{
					_fastenerType = this.GetFastenerType();
				}
				return _fastenerType;
			}

			set
			{
				_fastenerType = value;
			}
		}

		public HangerConnector()
		{
			_title = null;
			_description = null;
			_diameter = 0.0f;
			_length = 0.0f;
			_endDistance = 0.0f;
			_edgeDistance = 0.0f;
			_applicationType = ConnectorApplicationType.Unknown;
			_memberConnectorIdList = new List<Guid>();
			_packageConnectorIdList = new List<Guid>();
			_fastenerType = FastenerTypesEnum.Undefined;
		}

		public override bool DataEquals(object obj)
		{
			if (this == null || obj == null)
			{
				return false;
			}

			if (GetType() != obj.GetType())
			{
				return false;
			}

			HangerConnector objCompared = (HangerConnector)obj;

			if (!object.Equals(this.Title, objCompared.Title)) return false;
			if (!object.Equals(this.Description, objCompared.Description)) return false;
			if (!this.Diameter.Equals(objCompared.Diameter)) return false;
			if (!this.Length.Equals(objCompared.Length)) return false;
			if (!this.EndDistance.Equals(objCompared.EndDistance)) return false;
			if (!this.EdgeDistance.Equals(objCompared.EdgeDistance)) return false;
			// Reading FastenerType on both objects may derive and store their fastener types, so
			// this comparison can change the state of either object.
			if (this.FastenerType != objCompared.FastenerType) return false;
			if (!this.ApplicationType.Equals(objCompared.ApplicationType)) return false;
			if (!CollectionComparer.ListEquals(this.MemberConnectorIdList, objCompared.MemberConnectorIdList)) return false;
			if (!CollectionComparer.ListEquals(this.PackageConnectorIdList, objCompared.PackageConnectorIdList)) return false;

			return true;
		}

		/// <summary>
		/// Returns Title as is, so a new connector whose title was never set yields null.
		/// </summary>
		public override string LegacyId()
		{
			return this.Title;
		}

		/// <summary>
		/// Keywords are tested in a fixed priority order on lowercased text: nail, then bolt, then
		/// screw or sds, then washer, then nut. Each is checked in the title before the
		/// description, except screw/sds, where either field matches. For example, title "Screw"
		/// with description "nail" gives Nail, because the description's nail is tested before any
		/// screw. If both fields are null, the result is Misc.
		/// </summary>
		public FastenerTypesEnum GetFastenerType()
		{
			FastenerTypesEnum outFastenerType = FastenerTypesEnum.Misc;
			if (_title != null && _title.ToLower().Contains("nail"))
			{
				outFastenerType = FastenerTypesEnum.Nail;
			}
			else if (_description != null && _description.ToLower().Contains("nail"))
			{
				outFastenerType = FastenerTypesEnum.Nail;
			}
			else if (_title != null && _title.ToLower().Contains("bolt"))
			{
				outFastenerType = FastenerTypesEnum.Bolt;
			}
			else if (_description != null && _description.ToLower().Contains("bolt"))
			{
				outFastenerType = FastenerTypesEnum.Bolt;
			}
			else if ((_title != null && (_title.ToLower().Contains("screw") || _title.ToLower().Contains("sds"))) ||
				(_description != null && (_description.ToLower().Contains("screw") || _description.ToLower().Contains("sds"))))
			{
				outFastenerType = FastenerTypesEnum.Screw;
			}
			else if (_title != null && _title.ToLower().Contains("washer"))
			{
				outFastenerType = FastenerTypesEnum.Misc;
			}
			else if (_description != null && _description.ToLower().Contains("washer"))
			{
				outFastenerType = FastenerTypesEnum.Misc;
			}
			else if (_title != null && _title.ToLower().Contains("nut"))
			{
				outFastenerType = FastenerTypesEnum.Nut;
			}
			else if (_description != null && _description.ToLower().Contains("nut"))
			{
				outFastenerType = FastenerTypesEnum.Nut;
			}
			else
			{
				outFastenerType = FastenerTypesEnum.Misc;
			}
			return outFastenerType;
		}
	}
}
