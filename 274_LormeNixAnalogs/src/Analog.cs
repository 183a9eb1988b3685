using System;
using System.Security.Permissions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Collections.Generic;

using LormeNix.Geometry;
using LormeNix.Pieces;
using LormeNix.Bearings;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.Windows;
using LormeNix.Foundation.Utilities;
using LormeNix.Geometry.Utilities;
using LormeNix.Geometry.Enumerations;
using LormeNix.Materials;
using LormeNix.Debugging;
using LormeNix.MaterialManagement;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Defaults;
using LormeNix.Analog.Objects;
using LormeNix.Utilities;
using LormeNix.Geometry.Objects;
using LormeNix.Parts.Objects;
using LormeNix.Bearings.Objects;
using LormeNix.Utilities.DeserializeMaterials;
using LormeNix.Parts;

namespace LormeNix.Analogs
{
	#region Connection

	/// <summary>
	/// Stores information about a Connection in the structural model
	/// </summary>
	[Serializable]
	public class Connection :AlmedexConnection, ISerializable, ICrossStreamSerialization
	{
		#region Private Data Members

		private Line[] _ln; // Structural Lines in the LUX algorithm

		#endregion

		#region Public Member Functions

		public Line[] Lines
		{
			get
			{
				return _ln;
			}

			set
			{
				_ln = value;
			}
		}

		public Line[] ln
		{
			get
			{
				return Lines;
			}

			set
			{
				Lines = value;
			}
		}

		/// <summary>Constructor</summary>
		public Connection()
		{

		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		public Connection(Connection connection)
			: base(connection)
		{

		}

		/// <summary>
		/// Serialization constructor
		/// </summary>
		public Connection(SerializationInfo info, StreamingContext context)
			: base()
		{
			SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// Initialize the Connection object
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			// Four Line slots are created, and Copy and Clone depend on this length.
			ln = new Line[4];
			for (int i = 0; i < ln.Length; i++)
				ln[i] = new Line();
		}

		public override void Copy(AlmedexConnection from)
		{
			if (from == null || this == from)
				return;

			base.Copy(from);

			Connection a = from as Connection;
			if (a != null)
			{
				// Copies Line references into this array. Both connections then share the same
				// Line objects, and the array length must match.
				for (int i = 0; i < ln.Length; i++)
					ln[i] = a.ln[i];
			}
		}

		public override object Clone()
		{
			Connection connection = (Connection)(base.Clone());

			// The clone gets a new array of 4 slots that point at the same Line objects as this
			// one.
			connection.ln = new Line[4];
			for (int i = 0; i < connection.ln.Length; i++)
				connection.ln[i] = this.ln[i];

			return connection;
		}


		/// <summary>Writes data to the binary formatter stream
		/// during file serialization</summary>
		/// <param name="info">Serialization Info</param>
		/// <param name="context">Serialization Context</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			Member m = member;

			// Once the member has been registered in the cross-stream collection, it is left out
			// of this stream so it is written only once; its saved index restores it later.
			if (memberSerializationLocation.HasValue)
				member = null;
			SerializationHelper.GetFieldData(this, info, context);
			// The member is restored straight after writing, so saving never changes the live
			// object.
			member = m;
			// The index is cleared after each write, so the next save must call
			// SetupCrossStreamSerializationCollection again before the member is left out.
			memberSerializationLocation = null;
		}
		private int? memberSerializationLocation;
		public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
		{
			// Registers the member only once; a second call before the next write keeps the first
			// index.
			if (member != null && !memberSerializationLocation.HasValue)
			{
				memberSerializationLocation = data.Add(member);
			}
		}

		public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
		{
			// With no stored index, the member read from this stream is kept as it is.
			if (memberSerializationLocation.HasValue)
			{
				member = (Member)data.GetAt(memberSerializationLocation.Value);
				// Clearing the index means a second call cannot replace a member that has already
				// been restored.
				memberSerializationLocation = null;
			}
		}

		#endregion
	} /*Connection*/

	#endregion

	#region ConnectionJoint

	/// <summary>
	/// Stores information about a ConnectionJoint in the structural model.
	/// This class forms a node in the linked list of the model: 
	/// (starting with chord.jpStart and iterates along the panels 
	/// via panel.start.next and panel.end.next and bearing.next)
	/// </summary>
	[Serializable]
	public class ConnectionJoint : AlmedexConnectionJoint, ISerializable, ICrossStreamSerialization
	{
		#region Private Data Members

		private bool _fieldCutAtJnt;	// Does this connection joint have a field-cut in it?

		private int?[] bearingsSerializationLocation;

		#endregion	// Private Data Members

		#region Public Member Functions

		public bool HasFieldCutAtJnt
		{
			get { return _fieldCutAtJnt; }
			set { _fieldCutAtJnt = value; }
		}

		public bool bFieldCutAtJnt
		{
			get { return HasFieldCutAtJnt; }
			set { HasFieldCutAtJnt = value; }
		}

		/// <summary>
		/// Constructor for ConnectionJoint
		/// </summary>
		public ConnectionJoint()
		{
		}

		/// <summary>
		/// Deserializing constructor.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public ConnectionJoint(
			SerializationInfo info,
			StreamingContext context)
			: base()
		{
			SerializationHelper.SetFields(this, info, context);
		}

		/// <summary>
		/// "Deletes" a ConnectionJoint by freeing up any memory that it was using
		/// then reinitializes it.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			
			bFieldCutAtJnt = false;
		}

		public override void Copy(AlmedexConnectionJoint from)
		{
			if (from == null || this == from)
				return;

			base.Copy(from);

			ConnectionJoint a = from as ConnectionJoint;
			if (a != null)
			{
				this.bFieldCutAtJnt = a.bFieldCutAtJnt;
				// The rectangles are copied into this joint's existing objects, so both must
				// already be non-null.
				this.rect.Copy(a.rect);
				this.rectSL.Copy(a.rectSL);
			}
		}

		public override object Clone()
		{
			ConnectionJoint connectionJoint = (ConnectionJoint)(base.Clone());
			// The clone gets its own rectangles, so editing them does not change this joint.
			connectionJoint.rect = (Rect2D)this.rect.Clone();
			connectionJoint.rectSL = (Rect2D)this.rectSL.Clone();

			return connectionJoint;
		}

		/// <summary>
		/// Writes this object to the provided serialization stream.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			BearingCollection bc = null;
			List<AlmedexConnection> lc = null;
			// Empty bearing and connection collections are set to null before writing, so only
			// non-empty collections go into the stream.
			if (bearings.Count > 0)
				bc = bearings;
			else
				bearings = null;
			
			if (connections.Count > 0)
				lc = connections;
			else
				connections = null;

			// Bearings already registered in the cross-stream collection are left out here; their
			// indexes are written in their place.
			if (bearingsSerializationLocation != null)
				bearings = null;

			SerializationHelper.GetFieldData(this, info, context);
			// Both collections get back their values from before the write; a collection set to
			// null because it was empty stays null.
			bearings = bc;
			connections = lc;
			bearingsSerializationLocation = null;
		}

		public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
		{
			if (bearings != null && bearingsSerializationLocation == null)
			{
				// One slot per bearing, in order, so null entries keep their positions when the
				// list is rebuilt.
				bearingsSerializationLocation = new int?[bearings.Count];
				for (int i = 0; i < bearings.Count; i++)
				{
					if (bearings[i] != null)
					{
						bearingsSerializationLocation[i] = data.Add(bearings[i]);
					}
					else
					{
						bearingsSerializationLocation[i] = null;
					}
				}
			}

			// Each connection registers its own shared references, so they resolve against the
			// same collection as the bearings.
			for (int i = 0; i < connections.Count; i++)
			{
				ICrossStreamSerialization crossStreamSerialization = connections[i] as ICrossStreamSerialization;
				if (crossStreamSerialization != null)
				{
					crossStreamSerialization.SetupCrossStreamSerializationCollection(data);
				}
			}
		}

		public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
		{
			if (bearingsSerializationLocation != null)
			{
				// The bearing list is rebuilt in saved order, and null entries are kept so
				// positions still match.
				bearings = new BearingCollection();
				for (int i = 0; i < bearingsSerializationLocation.Length; i++)
				{
					if (bearingsSerializationLocation[i].HasValue)
					{
						AlmedexBearing bearing = (AlmedexBearing)data.GetAt(bearingsSerializationLocation[i].Value);
						bearings.Add(bearing);
					}
					else
					{
						bearings.Add(null);
					}
				}
				bearingsSerializationLocation = null;
			}

			// Connections are walked even with no stored bearing indexes, because each one can
			// hold its own member index.
			if (connections != null)
			{
				// Recurse the connections so that references are known correctly.
				for (int i = 0; i < connections.Count; i++)
				{
					ICrossStreamSerialization crossStreamSerialization = connections[i] as ICrossStreamSerialization;
					if (crossStreamSerialization != null)
					{
						crossStreamSerialization.RepopulateCrossStreamReferences(data);
					}
				}
			}
		}
		#endregion
	} /*ConnectionJoint*/

	#endregion

	#region ConnectionPanel

	/// <summary>
	/// Inherits from AlmedexConnectionPanel, which represents a structural connection panel in a model.
	/// Requires an established link from the Member class as the "settled crude" object
	/// of the AlmedexConnectionPanel.
	/// </summary>
	[Serializable]
	public class ConnectionPanel : AlmedexConnectionPanel, ISerializable, ICrossStreamSerialization
	{
		#region Private Data Members

		private int?[] membersSerializationLocation;

		#endregion // Private Data Members

		#region Public Member Functions

		/// <summary>
		/// Constructor for ConnectionPanel
		/// </summary>
		public ConnectionPanel()
		{
		}

		/// <summary>
		/// Deserializing constructor.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public ConnectionPanel(
			SerializationInfo info,
			StreamingContext context)
			: base()
		{
			SerializationHelper.SetFields(this, info, context);
		}

		public override void Initialize()
		{
			base.Initialize();
			
			// Every joint slot gets a fresh ConnectionJoint, replacing whatever the base
			// Initialize left there.
			for (int i = 0; i < joints.Length; i++)
			{
				joints[i] = new ConnectionJoint();
			}
		}

		public override void Copy(AlmedexConnectionPanel from)
		{
			if (from == null || this == from)
				return;

			base.Copy(from);
		}

		/// <summary>
		/// Writes this object to the provided serialization stream.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public void GetObjectData(
			SerializationInfo info,
			StreamingContext context)
		{
			List<Member> originalMembers = members;

			// Clear collection pointers to prevent them from being serialized.
			if (membersSerializationLocation != null)
			{
				members = null; 
			}

			SerializationHelper.GetFieldData(this, info, context);
			// The live member list is put back after the write, and the indexes are cleared so the
			// next save registers again.
			members = originalMembers;
			membersSerializationLocation = null;
		}

		public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
		{
			if (members != null && membersSerializationLocation == null)
			{
				// One slot per member, in list order, so a null member rebuilds as null at the
				// same position.
				membersSerializationLocation = new int?[members.Count];
				for (int i = 0; i < members.Count; i++)
				{
					Member member = members[i];
					if (member != null)
					{
						membersSerializationLocation[i] = data.Add(member);
					}
					else
					{
						membersSerializationLocation[i] = null;
					}
				}
			}
		}

		public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
		{
			if (membersSerializationLocation != null)
			{
				// A new list replaces whatever members came from this stream, and it follows the
				// saved index order.
				members = new List<Member>();
				for (int i = 0; i < membersSerializationLocation.Length; i++)
				{
					if (membersSerializationLocation[i].HasValue)
					{
						Member member = (Member)data.GetAt(membersSerializationLocation[i].Value);
						members.Add(member);
					}
					else
					{
						members.Add(null);
					}
				}
				membersSerializationLocation = null;
			}
		}

		#endregion
	} /*ConnectionPanel*/

	#endregion

	#region Signature

	/// <summary>
	/// Stores all previous analysis results as a "fingerprint" of an analysis, so that input
	/// can be hashed against it to see if there are any changed parameters.
	/// </summary>
	[Serializable]
	public class Signature : AlmedexSignature
	{
		#region Private Variables
		private ulong _chordTypes;					// Store LoadCases for changeable Chords
		private ulong _partNumbers;
		private ulong _ulBearings;				// Store Bearing LoadCases
		#endregion

		#region Public Member Data Access
		public ulong ChordTypes
		{
			get { return _chordTypes; }
			set { _chordTypes = value; }
		}
		public ulong PartNumbers
		{
			get { return _partNumbers; }
			set { _partNumbers = value; }
		}
		public ulong Bearings
		{
			get { return _ulBearings; }
			set { _ulBearings = value; }
		}

		public override void Initialize()
		{ 
			base.Initialize();
			// Zero is the starting fingerprint for each field before any analysis is stored.
			ChordTypes = 0UL;
			PartNumbers = 0;
			Bearings = 0UL;
		}

		public override void Copy(AlmedexSignature from)
		{
			if (from == null || this == from)
				return;

			base.Copy(from);

			Signature a = from as Signature;
			if (a != null)
			{
				ChordTypes = a.ChordTypes;
				PartNumbers = a.PartNumbers;
				Bearings = a.Bearings;
			}
		}

		#endregion
	}

	#endregion

	#region SignatureStatus

	/// <summary>
	/// Stores the Analog flags and history of how a model has been analyzed along with 
	/// what the results were.
	/// </summary>
	[Serializable]
	public class SignatureStatus : AlmedexSignatureStatus
	{
	}

	#endregion

	#region AnalogModel

	/// <summary>
	/// Stores all information about the analysis, and allowes persistence of the model
	/// by implementing ISerializable
	/// </summary>
	[Serializable]
	public class AnalogModel : AlmedexAnalogModel<Chord2, Joint2, Panel2>
	{
		public AnalogModel()
		{
			#region Setup signatures

			// Both the constructor and Initialize create these, so a model always holds the
			// Signature types from this file.
			signature = new Signature();
			signatureStatus = new SignatureStatus();

			#endregion
		}

		/// <summary>
		/// Initialize the object
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			#region Setup signatures

			signature = new Signature();
			signatureStatus = new SignatureStatus();

			#endregion
		}

		/// <summary>
		/// Add a joint to end of joint collection
		/// </summary>
		public override void Add(Joint2 joint)
		{
			// Adds the joint to the end, with no duplicate or null check.
			Joints.Add(joint);
		}
	}

	#endregion

	#region UserDefinedBearingInfoMaterial

	[Serializable]
	public class UserDefinedBearingInfoMaterial : IBearingInfoMaterial
	{
		private float _allowable;

		public float Allowable
		{
			get
			{
				return _allowable;
			}
		}

		public BearingMaterialType Type
		{
			get
			{
				return BearingMaterialType.UserDefined;
			}
		}

		public UserDefinedBearingInfoMaterial(float allowable)
		{
			_allowable = allowable;
		}

		public UserDefinedBearingInfoMaterial(
			SerializationInfo info,
			StreamingContext context)
		{
			SerializationHelper.SetFields(this, info, context);
		}

		public void GetObjectData(
			SerializationInfo info,
			StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

		public object Clone()
		{
			// A new instance holding only the allowable value; nothing else is carried over.
			return new UserDefinedBearingInfoMaterial(this._allowable);
		}
	} /*BearingInfoMaterial*/

	#endregion

	#region LumberBearingInfoMaterial

	[Serializable]
	public class LumberBearingInfoMaterial : IBearingInfoMaterial
	{
		[NonSerialized]
		private IMemberMaterial _lumber;

		[NonSerialized]
		private SerializationInfo _storedSerializationInfo;

		private float _allowable;
		private Guid _lumberHandle;

		public float Allowable
		{
			get
			{
				return _allowable;
			}
		}

		public BearingMaterialType Type
		{
			get
			{
				return BearingMaterialType.Lumber;
			}
		}

		public IMemberMaterial Lumber
		{
			get
			{
				if (_lumber == null)
				{
					// Loads the material lazily from the saved Guid. _lumber is not serialized, so
					// after loading it is null until first read.
					_lumber = MaterialDeserializeUtils.GetSerializedMaterial(_lumber, _lumberHandle) as IMemberMaterial;
				}
				return _lumber;
			}
		}

		public LumberBearingInfoMaterial(IMemberMaterial lumber, float allowable)
		{
			_lumber = lumber;

			if (lumber != null)
			{
				_lumberHandle = lumber.Id;
			}
			else
			{
				// With no lumber, the handle is Guid.Empty and Lumber gets nothing to look up by.
				_lumberHandle = System.Guid.Empty;
			}

			_allowable = allowable;
		}

		public LumberBearingInfoMaterial(
			SerializationInfo info, 
			StreamingContext context)
		{
			// Keeps the raw info so OnDeserialized can read an older "_lumber" entry that
			// SetFields does not restore.
			_storedSerializationInfo = info;
			SerializationHelper.SetFields(this, info, context);
		}

		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			SerializationInfo storedInfo = _storedSerializationInfo;
			_storedSerializationInfo = null;

			// When the object was built by the normal constructor, no info is stored, so there is
			// nothing to convert.
			if (storedInfo == null)
			{
				return;
			}

			// Streams that hold the material object under "_lumber" instead of a handle get their
			// handle from its Id here.
			if (SerializationHelper.ContainsName(storedInfo, "_lumber"))
			{
				IMaterial lumber = (IMaterial)storedInfo.GetValue("_lumber", typeof(IMaterial));
				if (lumber != null)
				{
					_lumberHandle = lumber.Id;
				}
			}
		}

		public void GetObjectData(
			SerializationInfo info,
			StreamingContext context)
		{
			SerializationHelper.GetFieldData(this, info, context);
		}

		public object Clone()
		{
			// The clone shares the same material instance and keeps this object's handle, even if
			// _lumber has not been loaded yet.
			LumberBearingInfoMaterial clone = new LumberBearingInfoMaterial(
				this._lumber,
				this._allowable);
			clone._lumberHandle = this._lumberHandle;
			return clone;
		}
	} /*LumberBearingInfoMaterial*/

	#endregion

	#region BearingInfo

	/// <summary>
	/// Stores information needed by the Bearing Object to calculate analysis results
	/// </summary>
	[Serializable]
	public class BearingInfo : AlmedexBearingInfo, ISerializable, ICrossStreamSerialization
	{
		#region Private Data Members
		private List<MinimumSideNailingValue> _reactionResistance;	// Contains information about secondary reactions at this Bearing
		private List<float> _contactLengths;		// Contains the contact lengths for each member
		private List<float> _actualContactLengths;	// Contains the actual contact lengths for each member
		private bool _failed;						// Did the analysis of this bearing fail?
		private float _contactStart;				// Where does the resisting joint start?
		private float _contactEnd;				// where does the resisting joint end?

		private float _effBrgLength;				// EffectiveBearingLength
		private bool _flushPlateRequired;			// Is a FlushPlate needed?
		private bool _isCase2BearingAsCase1Possible;
		private IBearingInfoMaterial _bearingMaterial;
		private bool? _isType2BearingCA;			// Is this a Case2BearingCA?

		private int?[] jntPtrSerializationLocation;

		#endregion

		#region Public Accessor Functions

		public List<MinimumSideNailingValue> MinimumSideNailingValues
		{
			get
			{
				// The list is created on first read, so Initialize can leave it null and callers
				// never see null.
				if (_reactionResistance == null)
				{
					_reactionResistance = new List<MinimumSideNailingValue>();
				}
				return _reactionResistance;
			}
		}

		public List<float> ContactLengths
		{
			get { return _contactLengths; }
			set { _contactLengths = value; }
		}

		public List<float> ActualContactLengths
		{
			get { return _actualContactLengths; }
			set { _actualContactLengths = value; }
		}

		public bool Failed
		{
			get { return _failed; }
			set { _failed = value; }
		}

		public float ContactStart
		{
			get { return _contactStart; }
			set { _contactStart = value; }
		}

		public float ContactEnd
		{
			get { return _contactEnd; }
			set { _contactEnd = value; }
		}

		public float EffBrgLength
		{
			get { return _effBrgLength; }
			set { _effBrgLength = value; }
		}

		public bool? IsType2BearingCA
		{
			get { return _isType2BearingCA; }
			set { _isType2BearingCA = value; }
		}

		public bool IsFlushPlateRequired
		{
			get { return _flushPlateRequired; }
			set { _flushPlateRequired = value; }
		}

		public bool IsCase2BearingAsCase1Possible
		{
			get { return _isCase2BearingAsCase1Possible; }
			set { _isCase2BearingAsCase1Possible = value; }
		}

		public IBearingInfoMaterial BearingMaterial
		{
			get { return _bearingMaterial; }
			set { _bearingMaterial = value; }
		}

		#endregion

		#region Miscellaneous Member Functions
		/// <summary>
		/// Constructor
		/// </summary>
		public BearingInfo() { }

		/// <summary>
		/// Initialize the object
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();

			ContactLengths = new List<float>();
			ActualContactLengths = new List<float>();
			Failed = false;
			ContactStart = 0.0f;
			ContactEnd = 0.0f;
			EffBrgLength = 0.0f;
			IsFlushPlateRequired = false;
			_bearingMaterial = null;
			_isType2BearingCA = null;
			_reactionResistance = null;
		}

		public BearingInfo(
			SerializationInfo info,
			StreamingContext context)
			: base(info, context)
		{ }

		/// <summary>
		/// Writes data to the binary formatter stream
		/// during file serialization
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Joint references that were registered are left out of this stream and restored right
			// after the base class writes.
			List<IJoint2> oldjPtr = jntPtr;

			if (jntPtrSerializationLocation != null)
			{
				jntPtr = null;
			}

			base.GetObjectData(info, context);
			jntPtr = oldjPtr;
			jntPtrSerializationLocation = null;
		}	//~BearingInfo::GetObjectData()

		public void SetupCrossStreamSerializationCollection(CrossStreamSerializationCollection data)
		{
			if (jntPtr != null && jntPtrSerializationLocation == null)
			{
				jntPtrSerializationLocation = new int?[jntPtr.Count];
				for (int i = 0; i < jntPtr.Count; i++)
				{
					if (jntPtr[i] != null)
					{
						jntPtrSerializationLocation[i] = data.Add(jntPtr[i]);
					}
					else
					{
						jntPtrSerializationLocation[i] = null;
					}
				}
			}

			// The bp object registers its own cross-stream references through this call when it
			// supports them.
			if (bp != null && bp is ICrossStreamSerialization)
			{
				((ICrossStreamSerialization)bp).SetupCrossStreamSerializationCollection(data);
			}
		}

		public void RepopulateCrossStreamReferences(CrossStreamSerializationCollection data)
		{
			if (jntPtrSerializationLocation != null)
			{
				// The joint list is rebuilt in saved order, and null entries are kept so indexes
				// keep matching positions.
				jntPtr = new List<IJoint2>();
				for (int i = 0; i < jntPtrSerializationLocation.Length; i++)
				{
					if (jntPtrSerializationLocation[i].HasValue)
					{
						jntPtr.Add((IJoint2)data.GetAt(jntPtrSerializationLocation[i].Value));
					}
					else
					{
						jntPtr.Add(null);
					}
				}
				jntPtrSerializationLocation = null;
			}

			// Lets bp restore its own references from the same collection.
			if (bp != null && bp is ICrossStreamSerialization)
			{
				((ICrossStreamSerialization)bp).RepopulateCrossStreamReferences(data);
			}
		}

		public override void Copy(AlmedexBearingInfo from)
		{
			if (from == null || this == from)
				return;

			base.Copy(from);

			BearingInfo a = from as BearingInfo;
			if (a != null)
			{
				this.Failed = a.Failed;
				this._contactStart = a._contactStart;
				this._contactEnd = a._contactEnd;
				this._effBrgLength = a._effBrgLength;
				this._flushPlateRequired = a._flushPlateRequired;
				this._isCase2BearingAsCase1Possible = a._isCase2BearingAsCase1Possible;
				// The material is shared by reference here, but Clone makes a copy of it.
				this._bearingMaterial = a.BearingMaterial;
				this._isType2BearingCA = a._isType2BearingCA;

				// The entries are copied into this object's own list, so the two objects do not
				// share the list, though they do share each entry.
				this.MinimumSideNailingValues.Clear();
				foreach(var v in a.MinimumSideNailingValues)
				{
					this.MinimumSideNailingValues.Add(v);
				}

				this.ContactLengths.Clear();
				this.ContactLengths.AddRange(a.ContactLengths);

				this.ActualContactLengths.Clear();
				this.ActualContactLengths.AddRange(a.ActualContactLengths);
			}
		}

		public override object Clone()
		{
			BearingInfo bearingInfo = (BearingInfo)(base.Clone());
			bearingInfo.Failed = Failed;
			bearingInfo.ContactStart = ContactStart;
			bearingInfo.ContactEnd = ContactEnd;
			bearingInfo.EffBrgLength = EffBrgLength;
			bearingInfo.IsFlushPlateRequired = IsFlushPlateRequired;
			// The material is cloned, so changes to the copy's material do not reach this object.
			bearingInfo._bearingMaterial = (_bearingMaterial != null) ? (IBearingInfoMaterial)_bearingMaterial.Clone() : null;
			bearingInfo.MinimumSideNailingValues.Clear();
			foreach (MinimumSideNailingValue v in MinimumSideNailingValues)
			{
				bearingInfo.MinimumSideNailingValues.Add(v);
			}

			// The float lists are copied so the two objects do not share them.
			bearingInfo.ContactLengths = CloneHelper.ShallowClone(ContactLengths);
			bearingInfo.ActualContactLengths = CloneHelper.ShallowClone(ActualContactLengths);
						
			return bearingInfo;
		}

		#endregion
	} /*BearingInfo*/

	#endregion	

	#region Chord2

	/// <summary>
	/// Inherits from AlmedexChord2, which represents a structural chord in a model. Unlike 
	/// AlmedexChord2, this class requires an established link from the Member class as the 
	/// "settled crude" object of the AlmedexChord2.
	/// </summary>
	[Serializable]
#pragma warning disable 618
	public class Chord2 : AlmedexChord2<Joint2, Panel2>
#pragma warning restore
	{		
		#region Private Data Members

 		private ChordBracing	_bracing;	// Limits lateral movement
		private Joint2 _jpStart;
		private Joint2 _jpEnd;

		#endregion	// Private Data Members

		#region Public Accessor Functions

		public ChordBracing Bracing
		{
			get { return _bracing; }
			set { _bracing = value; }
		}

		public override Joint2 StartJoint
		{
			get
			{
				return jpStart;
			}
		}

		public Joint2 jpStart
		{
			get
			{
				return _jpStart;
			}
			set
			{
				_jpStart = value;
			}
		}

		public override Joint2 EndJoint
		{
			get
			{
				return jpEnd;
			}
		}

		public Joint2 jpEnd
		{
			get
			{
				return _jpEnd;
			}
			set
			{
				_jpEnd = value;
			}
		}

		#endregion

		#region Miscellaneous Member Functions

		public virtual List<SolidMember> GetMembers()
		{
			List<SolidMember> members = new List<SolidMember>();

			if (panels != null)
			{
				// Members shared by neighbouring panels are added once, in the order they are
				// first found.
				for (int i = 0, n = panels.Count; i < n; i++)
				{
					List<SolidMember> panelMembers = panels[i].GetMembers(panels[i].jpStart, panels[i].jpEnd);

					for (int j = 0, m = panelMembers.Count; j < m; j++)
					{
						if (!members.Contains(panelMembers[j]))
						{
							members.Add(panelMembers[j]);
						}
					}
				}
			}

			return members;
		}

		/// <summary>
		/// Gets the joint list for the chord.
		/// </summary>
		/// <returns></returns>
		public List<Joint2> GetJoints()
		{
			List<Joint2> joints = new List<Joint2>();
			// Start joint first, then each panel's end joint, so N panels give N+1 joints; panels
			// must be in order from start to end.
			joints.Add(this.jpStart);
			
			foreach (Panel2 panel in this.panels)
			{
				joints.Add(panel.jpEnd);
			}

			return joints;
		}

		/// <summary>
		/// Initialize by deleting memory and setting defaults
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			
			// Joint links are cleared rather than rebuilt; the owner must set them again.
			jpStart = null;
			jpEnd = null;
			Bracing = new ChordBracing();
		}

		public override void Copy(AlmedexChord2<Joint2, Panel2> from)
		{
			if (from == null || this == from)
				return;

			base.Copy(from);

			Chord2 a = from as Chord2;
			if (a != null)
			{
				// Bracing is copied into the existing object; joint links are not copied here.
				this.Bracing.Copy(a.Bracing);
			}
		}

		public override object Clone()
		{
			Chord2 chord = (Chord2)(base.Clone());
			// Clone gets its own bracing, so changes to it do not reach this chord.
			chord.Bracing = (ChordBracing)this.Bracing.Clone();
			
			return chord;
		}

		public Chord2(): base()
		{}

		#endregion
	} /*Chord2*/

	#endregion
} /*namespace*/
