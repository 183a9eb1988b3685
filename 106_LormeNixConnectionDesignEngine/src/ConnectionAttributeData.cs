/*
 * Holds the attributes of one connection that hanger evaluation reads. These cover what the
 * connection supports and where it sits, nailer and girder sizes, an optional standard connection,
 * preferred connector ids, a reaction limit, and the design and connection types. Every property
 * is a plain get/set over its field except IsStandardConnection, which is derived from whether a
 * standard connection has been assigned.
 */
using System;
using System.Collections.Generic;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.XmlDatabase;
using LormeNix.Geometry.Objects;
using LormeNix.Pieces.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.Data;
using ConnectionType = LormeNix.ConnectionDesign.Objects.ConnectionType;

namespace LormeNix.ConnectionDesign.Engine
{
	/// <summary>
	/// Encapsulates all the connection's attributes that are required during hanger evaluation
	/// </summary>
	internal class ConnectionAttributeData
	{
		#region Fields
		private bool _supportsInfill = false;
		private bool _supportsFloor = false;
		private bool _supportsTruss = false;
		private bool _virtual = false;
		private bool _TopMount = false;
		private bool _wallConnection = false;
		private bool _topChord = false;
		private bool _bottomChord = false;
		private bool _pitchBreak = false;
		/// <summary>
		/// The heights and the girder depth start at 0, so an unset value cannot be told apart from
		/// a real zero.
		/// </summary>
		private float _nailerAndSupportOverallHeight = 0;
		private float _nailerFixingHeight = 0;
		/// <summary>
		/// Starts as Undefined until the caller assigns the nailer and support material types.
		/// </summary>
		private DataMaterialType _nailerAndSupportTypes = DataMaterialType.Undefined;
		private float _girderDepth = 0;
		private StandardConnection _standardConnection = null;
		/// <summary>
		/// Starts at float.MaxValue rather than 0, so any reaction compared against it stays within
		/// the limit until a real value is set.
		/// </summary>
		private float _maxUserAllowedReaction = float.MaxValue;
		/// <summary>
		/// Null until assigned, so readers of PreferredConnectors must handle null as well as an
		/// empty list.
		/// </summary>
		private List<Guid> _preferredConnectors = null;
		private ConnectionDesignType _connectionDesignType = ConnectionDesignType.Standard;
		private ConnectionType _connectionType = ConnectionType.None;
		#endregion

		#region Properties
		internal bool SupportsInfill
		{
			get
			{
				return _supportsInfill;
			}
			set
			{
				_supportsInfill = value;
			}
		}

		internal bool SupportsFloor
		{
			get
			{
				return _supportsFloor;
			}
			set
			{
				_supportsFloor = value;
			}
		}

		internal bool SupportsTruss
		{
			get
			{
				return _supportsTruss;
			}
			set
			{
				_supportsTruss = value;
			}
		}

		internal bool Virtual
		{
			get
			{
				return _virtual;
			}
			set
			{
				_virtual = value;
			}
		}

		internal bool TopMount
		{
			get
			{
				return _TopMount;
			}
			set
			{
				_TopMount = value;
			}
		}

		internal bool WallConnection
		{
			get
			{
				return _wallConnection;
			}
			set
			{
				_wallConnection = value;
			}
		}

		internal bool TopChord
		{
			get
			{
				return _topChord;
			}
			set
			{
				_topChord = value;
			}
		}

		internal bool BottomChord
		{
			get
			{
				return _bottomChord;
			}
			set
			{
				_bottomChord = value;
			}
		}

		internal bool PitchBreak
		{
			get
			{
				return _pitchBreak;
			}
			set
			{
				_pitchBreak = value;
			}
		}

		internal float NailerAndSupportOverallHeight
		{
			get
			{
				return _nailerAndSupportOverallHeight;
			}
			set
			{
				_nailerAndSupportOverallHeight = value;
			}
		}

		internal float NailerFixingHeight
		{
			get
			{
				return _nailerFixingHeight;
			}
			set
			{
				_nailerFixingHeight = value;
			}
		}

		internal DataMaterialType NailerAndSupportTypes
		{
			get
			{
				return _nailerAndSupportTypes;
			}
			set
			{
				_nailerAndSupportTypes = value;
			}
		}

		internal float GirderDepth
		{
			get
			{
				return _girderDepth;
			}
			set
			{
				_girderDepth = value;
			}
		}

		internal StandardConnection StandardConnection
		{
			get
			{
				return _standardConnection;
			}
			set
			{
				_standardConnection = value;
			}
		}

		/// <summary>
		/// The getter returns the stored list reference itself, so callers that add to or remove
		/// from it change this object's list.
		/// </summary>
		internal List<Guid> PreferredConnectors
		{
			get
			{
				return _preferredConnectors;
			}
			set
			{
				_preferredConnectors = value;
			}
		}

		/// <summary>
		/// Read-only and derived: assigning a StandardConnection makes this true, and setting it
		/// back to null makes it false again.
		/// </summary>
		internal bool IsStandardConnection
		{
			get
			{
				return _standardConnection != null;
			}
		}

		internal float MaxUserAllowedReaction
		{
			get
			{
				return _maxUserAllowedReaction;
			}
			set
			{
				_maxUserAllowedReaction = value;
			}
		}

		internal ConnectionDesignType ConnectionDesignType
		{
			get
			{
				return _connectionDesignType;
			}
			set
			{
				_connectionDesignType = value;
			}
		}

		internal ConnectionType ConnectionType
		{
			get
			{
				return _connectionType;
			}
			set
			{
				_connectionType = value;
			}
		}
		#endregion
	}
}
