/*
 * Models joint templates for plate placement as serializable objects: each CustomJointTypeLoc
 * holds one joint type's members, reference lines, reference points, an optional
 * intersection-based joint center and its plate limit lines, and CustomJointLocations is a list of
 * such templates with a factory that builds a fixed default set. The pieces point at one another
 * by string ID, not by object reference: member lines name a member, point-angle lines name a
 * point and a line, contact points name members, intersect points name two lines, and limit lines
 * name a line. So the IDs used inside one joint are what tie these pieces together. Lines, points
 * and limit lines can render themselves as one-line XML-like elements through GetAsString, and
 * each can be cloned through a copy constructor. The Add methods store the object they are given
 * and hand it back, so callers keep setting properties on an object that is already in the list.
 */
using System;
using System.Collections.Generic;

using LormeNix.EngineeringInterfaces;
using LormeNix.Geometry;

namespace LormeNix.PlateSettings.Objects
{
	/// <summary>
	/// CustomObj is base class for other custom classes.
	/// </summary>
	[Serializable]
	public class CustomObj
	{
		/// <summary>
		/// Set only through the string constructor, with no setter; the parameterless constructor
		/// leaves it null.
		/// </summary>
		private string _idString;

		public CustomObj() { }

		public CustomObj(string strID)
		{
			this._idString = strID;
		}

		public string IDString
		{
			get { return _idString; }
		}
	}


	/// <summary>
	/// Describes one member slot of a joint template: a type char, a set of short flags, absolute
	/// and relative angle bounds in radians, and the member IDs named alongside the relative
	/// bounds.
	/// </summary>
	[Serializable]
	public class CustomJointMember : CustomObj
	{
		#region Private Variables
		char			_memberType;
		short			_stacked;
		short			_turboCut;
		short			_squareCut;
		short			_spliced;
		short			_highSlope;
		short			_lowSlope;
		short			_vertical;
		short			_horizontal;
		short			_primaryWeb;
		short			_slopedUp;
		short			_side;
		short			_endCuts;
		short			_sideContact;
		short			_endContact;
		/// <summary>
		/// Angles are held in radians; the factory fills them with DegreeToRadians values plus or
		/// minus a small tolerance.
		/// </summary>
		float			_maxAngle;
		float			_minAngle;
		float			_maxRelAngle;
		float			_minRelAngle;
		/// <summary>
		/// The string constructor gives the outer-angle bounds no value, so they start at 0 and
		/// their member IDs at null unless set.
		/// </summary>
		float			_maxRelOuterAngle;
		float			_minRelOuterAngle;
		string			_maxRelAngleMbr;
		string			_minRelAngleMbr;
		string			_maxRelOuterAngleMbr;
		string			_minRelOuterAngleMbr;
		#endregion
		#region Public Properties
		public char MemberType
		{
			set { _memberType = value; }
			get { return _memberType; }
		}
		public short Stacked
		{
			set { this._stacked = value; }
			get { return _stacked; }
		}
		public short TurboCut
		{
			set { _turboCut = value; }
			get { return _turboCut; }
		}
		public short SquareCut
		{
			set { _squareCut = value; }
			get { return _squareCut; }
		}
		public short Spliced
		{
			set { _spliced = value; }
			get { return _spliced; }
		}
		public short Vertical
		{
			set { _vertical = value; }
			get { return _vertical; }
		}
		public short Horizontal
		{
			set { _horizontal = value; }
			get { return _horizontal; }
		}
		public short PrimaryWeb
		{
			set { _primaryWeb = value; }
			get { return _primaryWeb; }
		}
		public short SlopedUp
		{
			set { _slopedUp = value; }
			get { return _slopedUp; }
		}
		public short Side
		{
			set { _side = value; }
			get { return _side; }
		}
		public short SideContact
		{
			set { _sideContact = value; }
			get { return _sideContact; }
		}
		public short EndContact
		{
			set { _endContact = value; }
			get { return _endContact; }
		}
		public float MaxAngle
		{
			set { _maxAngle = value; }
			get { return _maxAngle; }
		}
		public float MinAngle
		{
			set { _minAngle = value; }
			get { return _minAngle; }
		}
		public float MaxRelAngle
		{
			set { _maxRelAngle = value; }
			get { return _maxRelAngle; }
		}
		public float MinRelAngle
		{
			set { _minRelAngle = value; }
			get { return _minRelAngle; }
		}
		public string MaxRelAngleMbr
		{
			set { _maxRelAngleMbr = value; }
			get { return _maxRelAngleMbr; }
		}
		public string MinRelAngleMbr
		{
			set { _minRelAngleMbr = value; }
			get { return _minRelAngleMbr; }
		}
		public float MaxRelOuterAngle
		{
			set { _maxRelOuterAngle = value; }
			get { return _maxRelOuterAngle; }
		}
		public float MinRelOuterAngle
		{
			set { _minRelOuterAngle = value; }
			get { return _minRelOuterAngle; }
		}
		public string MaxRelOuterAngleMbr
		{
			set { _maxRelOuterAngleMbr = value; }
			get { return _maxRelOuterAngleMbr; }
		}
		public string MinRelOuterAngleMbr
		{
			set { _minRelOuterAngleMbr = value; }
			get { return _minRelOuterAngleMbr; }
		}
		public short EndCuts
		{
			set { _endCuts = value; }
			get { return _endCuts; }
		}
		public short LowSlope
		{
			set { _lowSlope = value; }
			get { return _lowSlope; }
		}
		public short HighSlope
		{
			set { _highSlope = value; }
			get { return _highSlope; }
		}
		#endregion

		#region Constructors
		public CustomJointMember(string strID) : base(strID)
		{
			// Every short flag except Side starts at -1; the chained assignment gives all thirteen
			// fields the same -1.
			this._stacked = this._turboCut = this._squareCut = this._spliced = this._highSlope = this._lowSlope
				 = this._vertical = this._horizontal = this._primaryWeb = this._slopedUp = this._endCuts
				 = this._sideContact = this._endContact = -1;
			this._side = 0;
			// ±400 degrees is 400 × π/180 ≈ ±6.981 rad, wider than a full turn (2π ≈ 6.283), so
			// any angle within one turn either way lies between these default bounds.
			this._maxAngle = CustomJointLocations.DegreeToRadians(400);
			this._minAngle = CustomJointLocations.DegreeToRadians(-400);
			this._maxRelAngle = CustomJointLocations.DegreeToRadians(400);
			this._minRelAngle = CustomJointLocations.DegreeToRadians(-400);
		}
		/// <summary>
		/// Copies every field one by one, with the ID going through the base constructor; a field
		/// added to the class must also be copied here, or clones will lose it.
		/// </summary>
		public CustomJointMember(CustomJointMember from)
			:	base(from.IDString)
		{
			this._memberType = from._memberType;
			this._stacked = from._stacked;
			this._turboCut = from._turboCut;
			this._squareCut = from._squareCut;
			this._spliced = from._spliced;
			this._highSlope = from._highSlope;
			this._lowSlope = from._lowSlope;
			this._vertical = from._vertical;
			this._horizontal = from._horizontal;
			this._primaryWeb = from._primaryWeb;
			this._slopedUp = from._slopedUp;
			this._side = from._side;
			this._endCuts = from._endCuts;
			this._sideContact = from._sideContact;
			this._endContact = from._endContact;
			this._maxAngle = from._maxAngle;
			this._minAngle = from._minAngle;
			this._maxRelAngle = from._maxRelAngle;
			this._minRelAngle = from._minRelAngle;
			this._maxRelOuterAngle = from._maxRelOuterAngle;
			this._minRelOuterAngle = from._minRelOuterAngle;
			this._maxRelAngleMbr = from._maxRelAngleMbr;
			this._minRelAngleMbr = from._minRelAngleMbr;
			this._maxRelOuterAngleMbr = from._maxRelOuterAngleMbr;
			this._minRelOuterAngleMbr = from._minRelOuterAngleMbr;
		}
		#endregion
	}

	/// <summary>
	/// Base for joint reference lines; its GetAsString yields an empty string, and the subclasses
	/// override it with an element that says how the line is found.
	/// </summary>
	[Serializable]
	public class CustomLine : CustomObj, ICustomJointLine, ICloneable
	{
		private bool		_isSet;
		private Geometry.Line	_line;
		private float		_offset;
		public float Offset
		{
			get { return _offset; }
			set { _offset = value; }
		}
		public bool IsSet
		{
			get { return _isSet; }
			set { _isSet = value; }
		}

		public CustomLine()
		{
		}

		public CustomLine(string strID)
			:	base(strID)
		{
		}

		public CustomLine(CustomLine source)
			:	base(source.IDString)
		{
			this._isSet = source._isSet;
			this._line = source._line;
			this._offset = source._offset;
		}

		/// <summary>
		/// Virtual so that each subclass returns its own type; every override calls its own copy
		/// constructor, which chains to this class for the ID, IsSet, line and offset.
		/// </summary>
		public	virtual object Clone()
		{
			return new CustomLine(this);
		}

		public virtual string GetID()
		{
			return this.IDString;
		}

		public virtual string GetAsString()
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// A line given by a point ID and an angle to another line ID; the factory always sets Angle to
	/// 90° in radians with IsRelative true.
	/// </summary>
	[Serializable]
	public class CustomPointAngleLine : CustomLine, ICustomJointLine, ICloneable
	{
		private string		_pointRef;
		private string		_lineRef;
		private bool		_isRelative;
		private float		_angle;
		#region Public Properties
		public string PointRef
		{
			get { return _pointRef; }
			set { _pointRef = value; }
		}
		public string LineRef
		{
			get { return _lineRef; }
			set { _lineRef = value; }
		}
		public bool IsRelative
		{
			get { return _isRelative; }
			set { _isRelative = value; }
		}
		public float Angle
		{
			get { return _angle; }
			set { _angle = value; }
		}
		#endregion
		#region Constructors
		public CustomPointAngleLine(string strID)
			: base(strID)
		{
		}

		public CustomPointAngleLine(CustomPointAngleLine source)
			:	base(source)
		{
			this._angle = source._angle;
			this._isRelative = source._isRelative;
			this._lineRef = source._lineRef;
			this._pointRef = source._pointRef;
		}
		#endregion
		#region Public Methods
		public override object Clone()
		{
			return new CustomPointAngleLine(this);
		}

		/// <summary>
		/// Writes the fixed text PERP followed by LineRef into the angle attribute, and Angle and
		/// IsRelative do not appear; for ID L3, LineRef L1 and PointRef P1 the result is &lt;Line
		/// id="L3" angle="PERP,L1" point="P1"/&gt;.
		/// </summary>
		public override string GetAsString()
		{
			return string.Format("<Line   id=\"{0}\" angle=\"{1},{2}\" point=\"{3}\"/>"
			,	IDString
			,	"PERP"
			,	LineRef
			,	PointRef
			);
		}
		#endregion
	}

	/// <summary>
	/// A line taken from a member: MemberRef names the member's ID and Location picks which of its
	/// lines to use (the factory uses INNER, CENTER and OUTER).
	/// </summary>
	[Serializable]
	public class CustomMemberLine : CustomLine, ICustomJointLine, ICloneable
	{
		private string _memberRef;
		private LineLocation _location;

		#region Public Properties
		public string MemberRef
		{
			get { return _memberRef; }
			set { _memberRef = value; }
		}
		public LineLocation Location
		{
			get { return _location; }
			set { _location = value; }
		}
		#endregion

		#region Constructors
		public CustomMemberLine(string strID)
			: base(strID)
		{
		}
		/// <summary>
		/// Assigns through the properties; the single-argument constructor leaves MemberRef null
		/// and Location at its default.
		/// </summary>
		public CustomMemberLine(string strID, string mbr, LineLocation loc)
			: base(strID)
		{
			this.MemberRef = mbr;
			this.Location = loc;
		}
		public CustomMemberLine(CustomMemberLine source)
			: base(source)
		{
			this._location = source._location;
			this._memberRef = source._memberRef;
		}
		#endregion
		#region Public Methods
		public override object Clone()
		{
			return new CustomMemberLine(this);
		}

		/// <summary>
		/// For L1 on M1 the result carries id="L1" member="M1" and Location's string form; a null
		/// MemberRef is formatted as an empty attribute value.
		/// </summary>
		public override string GetAsString()
		{
			return string.Format("<Line   id=\"{0}\" member=\"{1}\" location=\"{2}\"/>"
			,	IDString
			,	MemberRef
			,	Location.ToString()
			);
		}
		#endregion
	}

	/// <summary>
	/// Base for joint reference points, shaped like CustomLine: an ID, an isSet flag and a Point3D,
	/// with an empty GetAsString that the subclasses replace.
	/// </summary>
	[Serializable]
	public class CustomPoint : CustomObj, ICustomJointPoint, ICloneable
	{
		bool			isSet;
		Geometry.Point3D point;

		public CustomPoint()
		{
		}

		public CustomPoint(string strID)
			:	base(strID)
		{
		}

		/// <summary>
		/// The subclass copy constructors chain here to carry over the ID, isSet and the point.
		/// </summary>
		public CustomPoint(CustomPoint source)
			:	base(source.IDString)
		{
			this.isSet = source.isSet;
			this.point = source.point;
		}

		public virtual object Clone()
		{
			return new CustomPoint(this);
		}

		public virtual string GetID()
		{
			return IDString;
		}

		public virtual string GetAsString()
		{
			return string.Empty;
		}
	}

	[Serializable]
	public class CustomContactPoint : CustomPoint, ICustomJointPoint, ICloneable
	{
		/// <summary>
		/// Stays null until the first AddMemberRef, so MemberRefs can return null; GetAsString
		/// checks for it, and other callers need to as well.
		/// </summary>
		private List<string>	_memberRefs;
		private PointLocation	_location;		//	Identifies where on the line point lies.
		public List<string> MemberRefs
		{
			get { return _memberRefs; }
		}
		public PointLocation Location
		{
			get { return _location; }
			set { _location = value; }
		}
		/// <summary>
		/// Appends without checking for duplicates, so an ID added twice appears twice, both in the
		/// list and in GetAsString.
		/// </summary>
		public void AddMemberRef(string mbrRef)
		{
			if (_memberRefs == null)
			{
				_memberRefs = new List<string>();
			}
			this._memberRefs.Add(mbrRef);
		}
		public CustomContactPoint(string strID)
			:	base(strID)
		{
		}

		/// <summary>
		/// Builds a new list from the source's IDs, so refs added to the clone do not change the
		/// source; a null source list stays null.
		/// </summary>
		public CustomContactPoint(CustomContactPoint source)
			:	base(source)
		{
			this._location = source.Location;
			if (source._memberRefs != null)
			{
				this._memberRefs = new List<string>(source._memberRefs);
			}
		}

		public override object Clone()
		{
			return new CustomContactPoint(this);
		}

		/// <summary>
		/// The contact attribute is the Location text followed by each member ID with a leading
		/// comma, so refs M1 and M2 give contact="&lt;location&gt;,M1,M2" and no refs give just the
		/// location; the closing quote and tag are added after the loop.
		/// </summary>
		public override string GetAsString()
		{
			string result = string.Format("<Point  id=\"{0}\" contact=\"{1}"
			,	IDString
			,	Location.ToString()
			);

			if (this.MemberRefs != null)
			{
				foreach(string mbrRef in this.MemberRefs)
				{
					result += "," + mbrRef;
				}
			}
			result += "\"/>";

			return result;
		}
	}

	/// <summary>
	/// A point where two lines, named by ID, cross; the factory uses it only as a template's
	/// JointCenter.
	/// </summary>
	[Serializable]
	public class CustomIntersectPoint : CustomPoint, ICustomJointPoint, ICloneable
	{
		string _lineRef1;
		string _lineRef2;

		public string LineRef1
		{
			get { return _lineRef1; }
			set { _lineRef1 = value; }
		}
		public string LineRef2
		{
			get { return _lineRef2; }
			set { _lineRef2 = value; }
		}
		/// <summary>
		/// Calls the parameterless base constructor, so IDString and GetID stay null for points
		/// built here; only the two line IDs are stored.
		/// </summary>
		public CustomIntersectPoint(string ref1, string ref2)
		{
			_lineRef1 = ref1;
			_lineRef2 = ref2;
		}
		public CustomIntersectPoint(CustomIntersectPoint source)
			:	base(source)
		{
			this._lineRef1 = source._lineRef1;
			this._lineRef2 = source._lineRef2;
		}
		#region Public Methods
		public override object Clone()
		{
			return new CustomIntersectPoint(this);
		}

		/// <summary>
		/// Only the two line IDs appear in the output: for L1 and L2 it gives &lt;JointCenter
		/// intersect="L1,L2"/&gt;.
		/// </summary>
		public override string GetAsString()
		{
			return string.Format("<JointCenter intersect=\"{0},{1}\"/>"
			,	LineRef1
			,	LineRef2
			);
		}
		#endregion
	}

	/// <summary>
	/// One joint template. Its three lists are created in the constructor and exposed without
	/// setters, so callers add through the Add methods or through the returned live list;
	/// JointCenter stays null unless it is assigned.
	/// </summary>
	[Serializable]
	public class CustomJointTypeLoc
	{
		private string						_name;
		private string						_description;
		private string						_imageName;
		private int							_id;
		private bool						_isChecked;
		private IList<CustomJointMember>	_members;
		private IList<ICustomJointLine>		_lines;
		private IList<ICustomJointPoint>	_points;
		private CustomPlateLocations		_plateLocations;
		private CustomIntersectPoint		_jointCenter;

		/// <summary>
		/// strID becomes Name and iref becomes ID; in the default set the names repeat (three CMWW,
		/// three CMWWW) while every ID differs, so ID is the value that tells templates apart.
		/// </summary>
		public CustomJointTypeLoc
		(
			string				strID,
			int					iref,
			string				desc,
			string				imgName,
			bool				check
		)
		{
			this._name			= strID;
			this._id			= iref;
			this._description	= desc;
			this._imageName		= imgName;
			this._isChecked		= check;
			this._members		= new List<CustomJointMember>();
			this._lines			= new List<ICustomJointLine>();
			this._points		= new List<ICustomJointPoint>();
			// Created here so that factory code can call PlateLocations.AddLimitLine straight
			// away.
			this._plateLocations = new CustomPlateLocations();
		}
		#region Public Properties
		public string Name
		{
			set { this._name = value; }
			get { return this._name; }
		}
		public string Description
		{
			set { this._description = value; }
			get { return this._description; }
		}
		public string ImageName
		{
			set { this._imageName = value; }
			get { return this._imageName; }
		}
		public int ID
		{
			set { this._id = value; }
			get { return this._id; }
		}
		public bool IsChecked
		{
			set { this._isChecked = value; }
			get { return this._isChecked; }
		}

		public CustomPlateLocations PlateLocations
		{
			set { this._plateLocations = value; }
			get { return this._plateLocations; }
		}
		#endregion
		#region Public Lists
		/// <summary>
		/// Returns the stored list itself, not a copy, so edits made through it change the
		/// template.
		/// </summary>
		public IList<CustomJointMember> Members
		{
			get { return this._members; }
		}

		public IList<ICustomJointLine> Lines
		{
			get { return this._lines; }
		}

		public IList<ICustomJointPoint> Points
		{
			get { return this._points; }
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// Returns its argument so the caller can keep configuring the member; the list holds that
		/// same object, so later property sets show up in the template.
		/// </summary>
		public CustomJointMember AddMember(CustomJointMember newMember)
		{
			this._members.Add(newMember);
			return newMember;
		}

		/// <summary>
		/// The typed overloads give the caller the concrete type back; overload resolution picks
		/// them for a CustomMemberLine or CustomPointAngleLine argument and falls back to the
		/// interface overload for any other line.
		/// </summary>
		public CustomMemberLine AddLine(CustomMemberLine newLine)
		{
			this._lines.Add(newLine);
			return newLine;
		}

		public CustomPointAngleLine AddLine(CustomPointAngleLine newLine)
		{
			this._lines.Add(newLine);
			return newLine;
		}

		public void AddLine(ICustomJointLine newLine)
		{
			this._lines.Add(newLine);
		}

		/// <summary>
		/// A CustomContactPoint argument binds to the more specific overload below, not to this
		/// one.
		/// </summary>
		public CustomPoint AddPoint(CustomPoint newPoint)
		{
			this._points.Add(newPoint);
			return newPoint;
		}

		public CustomContactPoint AddPoint(CustomContactPoint newPoint)
		{
			this._points.Add(newPoint);
			return newPoint;
		}

		public void AddPoint(ICustomJointPoint newPoint)
		{
			this._points.Add(newPoint);
		}

		/// <summary>
		/// In the default set only the templates with IDs 2 to 6 and 9 assign a center; for the
		/// rest it stays null.
		/// </summary>
		public CustomIntersectPoint JointCenter
		{
			get	{ return _jointCenter; }
			set	{ _jointCenter = value; }

		}
		#endregion
	}

	/// <summary>
	/// The settings object is the list of templates itself; because it inherits
	/// List&lt;CustomJointTypeLoc&gt;, it is indexed, enumerated and extended like any list.
	/// </summary>
	[Serializable]
	public class CustomJointLocations : List<CustomJointTypeLoc>
	{
		/// <summary>
		/// Computed in float: π/180 ≈ 0.0174533, so 90 gives ≈ 1.570796 and -400 gives ≈ -6.981317.
		/// </summary>
		public static float DegreeToRadians(float deg)
		{
			return deg * ((float)Math.PI / 180.0f);
		}

		/// <summary>
		/// Builds eleven templates in a fixed order, with IDs 1, 10, 11, 2, 3, 4, 5, 6, 7, 8 and 9;
		/// only the first three are set IsChecked. Each call returns a new list whose objects are
		/// not shared with earlier calls.
		/// </summary>
		public static CustomJointLocations CreateDefaultCustomJointSettings()
		{
			//	Angle error factor.
			const float		errorDiffInit = 0.004f;
			//	Create List of joints.
			CustomJointLocations		jointList = new CustomJointLocations();

			//
			//	CMWW
			//
			CustomJointTypeLoc	jointType;
			jointType = new CustomJointTypeLoc("CMWW", 1, "Chord and 2 webs with single cut web perp. to chord", "perpweb", false);
			//	Add Members
			CustomJointMember	member = jointType.AddMember(new CustomJointMember("M1"));
			// Member type chars differ in case between templates ('c' and 'C', 'v' and 'V'); they
			// are stored as given, and char comparison is case-sensitive.
			member.MemberType	= 'c';
			member.SideContact	= 1;
			member = jointType.AddMember(new CustomJointMember("M2"));
			member.MemberType	= 'W';
			member.SideContact	= 1;
			member.EndContact	= 1;
			member.MaxRelAngleMbr = "M1";
			member.MinRelAngleMbr = "M1";
			// The tolerance is added after conversion, so it is in radians: 1.570796 ± 0.004 gives
			// 1.566796 to 1.574796, about ±0.23° around 90°.
			member.MinRelAngle  = DegreeToRadians(90)-errorDiffInit;
			member.MaxRelAngle = DegreeToRadians(90)+errorDiffInit;
			//	Add Lines.
			jointType.AddLine(new CustomMemberLine("L1", "M1", LineLocation.INNER));
			jointType.AddLine(new CustomMemberLine("L2", "M2", LineLocation.CENTER));
			jointType.AddLine(new CustomMemberLine("L3", "M2", LineLocation.OUTER));
			// The limit line refers by ID to L3, the OUTER line of M2 added just above; if either
			// is renamed, the other must change with it.
			jointType.PlateLocations.AddLimitLine(new CustomPlateLimitLine("L3", PlatePositionRef.EDGE));
			jointType.IsChecked = true;
			jointList.Add(jointType);
			//
			//	CMWW - Primary
			//
			jointType = new CustomJointTypeLoc("CMWW", 10, "Chord and 2 webs with single cut 90 to 95 deg. to chord", "primweb90_95", false);
			//	Add Members
			member = jointType.AddMember(new CustomJointMember("M1"));
			member.MemberType	= 'c';
			member.SideContact	= 1;
			member = jointType.AddMember(new CustomJointMember("M2"));
			member.MemberType	= 'W';
			member.SideContact	= 1;
			member.EndContact	= 1;
			// This template bounds the outer relative angle rather than the relative angle: 90° -
			// 0.004 to 95° + 0.004, about 1.5668 to 1.6621 rad. The relative-angle bounds keep
			// their ±400° defaults.
			member.MinRelOuterAngle = DegreeToRadians(90)-errorDiffInit;
			member.MinRelOuterAngleMbr = "M1";
			member.MaxRelOuterAngle = DegreeToRadians(95)+errorDiffInit;
			member.MaxRelOuterAngleMbr = "M1";
			////	Add Lines.
			jointType.AddLine(new CustomMemberLine("L1", "M1", LineLocation.INNER));
			jointType.AddLine(new CustomMemberLine("L2", "M2", LineLocation.CENTER));
			jointType.AddLine(new CustomMemberLine("L3", "M2", LineLocation.OUTER));
			jointType.PlateLocations.AddLimitLine(new CustomPlateLimitLine("L3", PlatePositionRef.EDGE));
			jointType.IsChecked = true;
			jointList.Add(jointType);
			//
			//	CMWW - Secondary
			//
			jointType = new CustomJointTypeLoc("CMWW", 11, "Chord and 2 webs with single cut 85 to 90 deg. to chord", "primweb85_90", false);
			//	Add Members
			member = jointType.AddMember(new CustomJointMember("M1"));
			member.MemberType	= 'c';
			member.SideContact	= 1;
			member = jointType.AddMember(new CustomJointMember("M2"));
			member.MemberType	= 'W';
			member.SideContact	= 1;
			member.EndContact	= 1;
			// The same pattern for 85° to 90°: about 1.4795 to 1.5748 rad.
			member.MinRelOuterAngle = DegreeToRadians(85)-errorDiffInit;
			member.MinRelOuterAngleMbr = "M1";
			member.MaxRelOuterAngle = DegreeToRadians(90)+errorDiffInit;
			member.MaxRelOuterAngleMbr = "M1";
			////	Add Lines.
			jointType.AddLine(new CustomMemberLine("L1", "M1", LineLocation.INNER));
			////	Intersect Point.
			CustomContactPoint intersectPoint = jointType.AddPoint(new CustomContactPoint("P1"));
			// P1 is a contact point between M1 and M2 rather than a member line; the angle line
			// below starts from it.
			intersectPoint.Location = PointLocation.OUTER;
			intersectPoint.AddMemberRef("M1");
			intersectPoint.AddMemberRef("M2");
			////	Angle Line.
			CustomPointAngleLine	angleLine = jointType.AddLine(new CustomPointAngleLine("L3"));
			// L3 here is a point-angle line through P1 at 90° to L1, and the limit line below
			// refers to it by that ID; this template defines no L2.
			angleLine.PointRef = "P1";
			angleLine.LineRef = "L1";
			angleLine.Angle   = DegreeToRadians(90);
			angleLine.IsRelative = true;
			////	Outer Limit
			jointType.PlateLocations.AddLimitLine(new CustomPlateLimitLine("L3", PlatePositionRef.EDGE));
			jointType.IsChecked = true;
			jointList.Add(jointType);

			//
			//	CMWWW
			//
			jointType = new CustomJointTypeLoc("CMWWW", 2, "Chord and 3 webs, with a single cut web perp. to chord", "perpweb3", false);
			//	Add Members
			member = jointType.AddMember(new CustomJointMember("M1"));
			member.MemberType = 'c';
			member.SideContact = 1;
			member = jointType.AddMember(new CustomJointMember("M2"));
			member.MemberType		= 'W';
			member.SideContact		= 2;
			member.EndContact		= 1;
			member.EndCuts			= 1;
			member.MaxRelAngle		= DegreeToRadians(90)+errorDiffInit;
			member.MaxRelAngleMbr	= "M1";
			member.MinRelAngle		= DegreeToRadians(90)-errorDiffInit;
			member.MinRelAngleMbr	= "M1";
			member = jointType.AddMember(new CustomJointMember("M3"));
			member.MemberType		= 'W';
			member.EndContact		= 2;
			member.EndCuts			= 2;
			//	Add Lines.
			jointType.AddLine(new CustomMemberLine("L1", "M1", LineLocation.INNER));
			jointType.AddLine(new CustomMemberLine("L2", "M2", LineLocation.CENTER));
			//	Add Intersection Point.
			jointType.JointCenter = new CustomIntersectPoint("L1", "L2");
			jointList.Add(jointType);

			//
			//	CMWWW - Web of both sides of chord.
			//
			jointType = new CustomJointTypeLoc("CMWWW", 3, "Chord and 3 webs, with webs on both side of chord", "web2side", false);
			//	Add Members
			member = jointType.AddMember(new CustomJointMember("C1"));
			member.MemberType = 'c';
			member.SideContact = 2;
			member = jointType.AddMember(new CustomJointMember("W1"));
			member.MemberType		= 'W';
			// These webs set HighSlope and LowSlope to 1 in place of contact or angle values; all
			// their other flags keep -1.
			member.HighSlope		= 1;
			member = jointType.AddMember(new CustomJointMember("W2"));
			member.MemberType	= 'W';
			member.LowSlope	= 1;
			//	Add Center Intersect Point.
			CustomContactPoint sidePoint = jointType.AddPoint(new CustomContactPoint("P1"));
			// P1 is the inner contact point of all three members; L2 runs from it at 90° to the
			// chord's center line L1, and the center is where L1 and L2 meet.
			sidePoint.Location = PointLocation.INNER;
			sidePoint.AddMemberRef("C1");
			sidePoint.AddMemberRef("W1");
			sidePoint.AddMemberRef("W2");
			//	Add Lines.
			jointType.AddLine(new CustomMemberLine("L1", "C1", LineLocation.CENTER));
			CustomPointAngleLine	angle = jointType.AddLine(new CustomPointAngleLine("L2"));
			angle.PointRef = "P1";
			angle.LineRef = "L1";
			angle.Angle   = DegreeToRadians(90);
			angle.IsRelative = true;
			//	Add Intersection Point.
			jointType.JointCenter = new CustomIntersectPoint("L1", "L2");
			jointList.Add(jointType);

			//K3web Joint
			jointType = new CustomJointTypeLoc("CVMWWW", 4, "K - Joint, 3 webs", "k3web", false);
			// AddMember returns the stored member, so its type char can be set in the same
			// expression.
			jointType.AddMember(new CustomJointMember("C1")).MemberType = 'C';
			member = jointType.AddMember(new CustomJointMember("V1"));
			member.MemberType		= 'v';
			member.SideContact		= 2;

			////	Add Center Intersect Point.
			CustomContactPoint kPoint = jointType.AddPoint(new CustomContactPoint("P1"));
			// The three K-joint templates (IDs 4, 5 and 6) are built the same way apart from name,
			// ID, description and image name; L1 is the center line of the vertical V1, not of the
			// chord.
			kPoint.Location = PointLocation.INNER;
			kPoint.AddMemberRef("C1");
			kPoint.AddMemberRef("V1");
			//	Add Lines.
			jointType.AddLine(new CustomMemberLine("L1", "V1", LineLocation.CENTER));
			angle = jointType.AddLine(new CustomPointAngleLine("L2"));
			angle.PointRef = "P1";
			angle.LineRef = "L1";
			angle.Angle   = DegreeToRadians(90);
			angle.IsRelative = true;
			//	Add Intersection Point.
			jointType.JointCenter = new CustomIntersectPoint("L1", "L2");
			jointList.Add(jointType);

			//K2web Joint
			jointType = new CustomJointTypeLoc("CVMWW", 5, "K - Joint, 2 webs", "k2web", false);
			jointType.AddMember(new CustomJointMember("C1")).MemberType = 'C';
			member = jointType.AddMember(new CustomJointMember("V1"));
			member.MemberType		= 'v';
			member.SideContact		= 2;

			////	Add Center Intersect Point.
			kPoint = jointType.AddPoint(new CustomContactPoint("P1"));
			kPoint.Location = PointLocation.INNER;
			kPoint.AddMemberRef("C1");
			kPoint.AddMemberRef("V1");
			//	Add Lines.
			jointType.AddLine(new CustomMemberLine("L1", "V1", LineLocation.CENTER));
			angle = jointType.AddLine(new CustomPointAngleLine("L2"));
			angle.PointRef = "P1";
			angle.LineRef = "L1";
			angle.Angle   = DegreeToRadians(90);
			angle.IsRelative = true;
			//	Add Intersection Point.
			jointType.JointCenter = new CustomIntersectPoint("L1", "L2");
			jointList.Add(jointType);

			//K1web Joint
			jointType = new CustomJointTypeLoc("CVMW", 6, "K - Joint, 1 web", "k1web", false);
			jointType.AddMember(new CustomJointMember("C1")).MemberType = 'C';
			member = jointType.AddMember(new CustomJointMember("V1"));
			member.MemberType		= 'v';
			member.SideContact		= 2;

			////	Add Center Intersect Point.

			kPoint = jointType.AddPoint(new CustomContactPoint("P1"));
			kPoint.Location = PointLocation.INNER;
			kPoint.AddMemberRef("C1");
			kPoint.AddMemberRef("V1");
			//	Add Lines.
			jointType.AddLine(new CustomMemberLine("L1", "V1", LineLocation.CENTER));
			angle = jointType.AddLine(new CustomPointAngleLine("L2"));
			angle.PointRef = "P1";
			angle.LineRef = "L1";
			angle.Angle   = DegreeToRadians(90);
			angle.IsRelative = true;
			//	Add Intersection Point.
			jointType.JointCenter = new CustomIntersectPoint("L1", "L2");
			jointList.Add(jointType);

			//
			//	CVMQW1 - Chord, stacked vertical with one thru and web.
			//
			jointType = new CustomJointTypeLoc("CVMQW1", 7, "Chord, Stacked vertical with one thru and web", "dblv1wb", false);
			//	Add Members
			member = jointType.AddMember(new CustomJointMember("M1"));
			member.MemberType	= 'C';
			member.SideContact	= 1;
			member.EndContact	= 1;
			CustomJointMember vertical = jointType.AddMember(new CustomJointMember("M2"));
			vertical.MemberType		= 'v';
			vertical.SideContact	= 1;
			vertical.MaxRelAngleMbr	= "M1";
			vertical.MinRelAngleMbr	= "M1";
			vertical.MinRelAngle	= DegreeToRadians(90)-errorDiffInit;
			vertical.MaxRelAngle	= DegreeToRadians(90)+errorDiffInit;
			//	Add Lines.
			jointType.AddLine(new CustomMemberLine("L1", "M1", LineLocation.INNER));
			jointType.AddLine(new CustomMemberLine("L2", "M2", LineLocation.CENTER));
			jointType.AddLine(new CustomMemberLine("L3", "M2", LineLocation.OUTER));
			// Two limit lines, the outer lines of M2 and M1, bound the plate here; this template
			// sets no JointCenter.
			jointType.AddLine(new CustomMemberLine("L4", "M1", LineLocation.OUTER));
			//	Limit Lines.
			jointType.PlateLocations.AddLimitLine(new CustomPlateLimitLine("L3", PlatePositionRef.EDGE));
			jointType.PlateLocations.AddLimitLine(new CustomPlateLimitLine("L4", PlatePositionRef.EDGE));
			jointList.Add(jointType);

			//
			//	CMWWW - Chord and 3 webs all on the same side.
			//
			jointType = new CustomJointTypeLoc("CMWWW", 8, "Chord and three webs all webs on same side", "3webjnt", false);
			//	Add Members
			member = jointType.AddMember(new CustomJointMember("M1"));
			// Only one member, the chord, is listed, and its OUTER line L1 is the only limit line.
			member.MemberType	= 'c';
			member.SideContact	= 1;
			//	Add Lines.
			jointType.AddLine(new CustomMemberLine("L1", "M1", LineLocation.OUTER));
			//	Outer Limit Line
			jointType.PlateLocations.AddLimitLine(new CustomPlateLimitLine("L1", PlatePositionRef.EDGE));
			jointList.Add(jointType);

			//
			//	TMQMVW1 - Double top chord bearing joint with web, vertical and block.
			//
			jointType = new CustomJointTypeLoc("TMQMVW1", 9, "Double top chord bearing joint with web, vertical and block", "dbltchd", false);
			//	Add Members
			member = jointType.AddMember(new CustomJointMember("M1"));
			// M2 sets only its type char; all its flags stay -1 and its angle bounds stay at their
			// defaults.
			member.MemberType	= 't';
			member.SideContact	= 1;
			member = jointType.AddMember(new CustomJointMember("M2"));
			member.MemberType	= 'V';
			//	Add Lines.
			jointType.AddLine(new CustomMemberLine("L1", "M1", LineLocation.CENTER));
			jointType.AddLine(new CustomMemberLine("L2", "M2", LineLocation.INNER));
			jointType.AddLine(new CustomMemberLine("L3", "M1", LineLocation.OUTER));
			jointType.AddLine(new CustomMemberLine("L4", "M2", LineLocation.OUTER));
			//	Add Intersection Point.
			jointType.JointCenter = new CustomIntersectPoint("L1", "L2");
			//	Outer Limit Lines
			jointType.PlateLocations.AddLimitLine(new CustomPlateLimitLine("L3", PlatePositionRef.EDGE));
			jointType.PlateLocations.AddLimitLine(new CustomPlateLimitLine("L4", PlatePositionRef.EDGE));
			jointList.Add(jointType);

			return jointList;
		}
	}

	/// <summary>
	/// The CustomPlateLocations class contains the definitions necessary to generate a new plate location
	/// using a defined joint type. It stores the limit lines used to limit the generation of new plate
	/// locations. If no limit lines exist in the collection all locations are possible.
	/// Limit lines define the outer extents that a plate can extend too. Plates cannot extend beyound
	/// the limit line. However, plates may be generated so that they are tangent to the line.
	/// </summary>
	[Serializable]
	public class CustomPlateLocations
	{
		/// <summary>
		/// Created in the constructor, but the setter accepts null; AddLimitLine recreates a list
		/// when it is null, while Copy enumerates it directly and throws NullReferenceException in
		/// that case.
		/// </summary>
		private List<ICustomPlateLimitLine> _limitLines;

		#region Public Properties
		public List<ICustomPlateLimitLine> LimitLines
		{
			set { this._limitLines = value; }
			get { return this._limitLines; }
		}
		#endregion

		#region Constructors
		public CustomPlateLocations()
		{
			this._limitLines = new List<ICustomPlateLimitLine>();
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Clones each limit line and casts it back to ICustomPlateLimitLine; for
		/// CustomPlateLimitLine entries, Clone makes a new object with the same LineRef and
		/// Position.
		/// </summary>
		public CustomPlateLocations Copy()
		{
			CustomPlateLocations result = new CustomPlateLocations();
			foreach(ICustomPlateLimitLine limit in this.LimitLines)
			{
				result.AddLimitLine((ICustomPlateLimitLine)limit.Clone());
			}
			return result;
		}
		#endregion

		#region Helper Methods
		public void AddLimitLine(ICustomPlateLimitLine limitLine)
		{
			if (_limitLines == null)
			{
				_limitLines = new List<ICustomPlateLimitLine>();
			}
			this._limitLines.Add(limitLine);
		}
		#endregion
	}

	/// <summary>
	/// Names one line by ID together with a PlatePositionRef for the plate relative to it; GetID
	/// returns the line ID, which is the key shared with the joint's lines.
	/// </summary>
	[Serializable]
	public class CustomPlateLimitLine : ICustomPlateLimitLine, ICloneable
	{
		private string				_lineRef;
		private PlatePositionRef	_position;

		#region Public Methods
		public string LineRef
		{
			get { return _lineRef; }
			set { _lineRef = value; }
		}

		public PlatePositionRef Position
		{
			get { return _position; }
			set { _position = value; }
		}
		#endregion
		#region Constructors
		public CustomPlateLimitLine(string lineRef, PlatePositionRef platePos)
		{
			this._lineRef = lineRef;
			this._position = platePos;
		}
		/// <summary>
		/// Copies LineRef and Position; Clone uses it to make a separate limit line.
		/// </summary>
		public CustomPlateLimitLine(CustomPlateLimitLine source)
		{
			this._lineRef = source.LineRef;
			this._position = source.Position;
		}
		#endregion
		#region Public Methods
		public object Clone()
		{
			return new CustomPlateLimitLine(this);
		}

		public string GetID()
		{
			return this.LineRef;
		}

		/// <summary>
		/// For L3 with EDGE the output carries line="L3" and the position's string form in the
		/// plate attribute.
		/// </summary>
		public string GetAsString()
		{
			return string.Format("<Limit line=\"{0}\" plate=\"{1}\"/>"
			,	this.LineRef
			,	this.Position.ToString()
			);
		}
		#endregion
	}

}
