/*
 * Holds the geometry of one truss drawing and turns it into positioned member text. That geometry
 * covers members, outline members, joints, notches, connections and plywood. Builders push data in
 * through the Add methods, and AddNotch and AddVariant search the members already added, so
 * members must be loaded first. Member text settings live in one list whose slot 0 is the
 * fallback; the constructor seeds that slot and every lookup without a match returns it.
 * CalculateMemberText or CalculatePlanMemberText fills the member-text list, and
 * CalculateMaxMemberTextLength and DrawMemberText then read whatever the last calculation left
 * there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using LormeNix.Reporting.FrameImageHelper;
using LormeNix.Reporting.FrameImageHelper.FrameData;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.FrameImageHelper.Settings;
using LormeNix.Reporting.FrameImageHelper.Enumerations;

namespace LormeNix.Reporting.FrameImageRenderer
{
	/// <summary>
	/// Shape is a collection of polygon points for an entire truss from origin to apex.
	/// Shape also keeps points for members above the truss (Posi strut).
	/// The shape class also has lists to track connections, nails, joints and notches
	/// in addition to vector information about general layout and 'exterior' labels.
	/// </summary>
	internal partial class Shape : ILoggable
	{
		//Basic truss features
		private Vector2 _apex;
		private Vector2 _lowerApex;

		private readonly Outline _outline = new Outline();	// so we can draw 'hand drawing' style outlines

		private readonly List<Member> _members = new List<Member>();
		private readonly List<Member> _posiMembers = new List<Member>();

		private readonly List<Member> _pretendMembers = new List<Member>();
		private readonly List<Member> _pretendPosiMembers = new List<Member>();

		private List<Joint> _joints = new List<Joint>();

		//Building up shape order and type
		private readonly Vector2Collection _exteriorPolygon = new Vector2Collection();
		private readonly List<string> _exteriorDescription = new List<string>();  //catch points like Jigger points and include details for export format 

		private bool _useExternalPolygon;

		//General completion - curves, nails, scarf settings, joint overrides
		private Vector2 _jigReference;				// join jig reference line
		private double _jigRefPointSize;				// size of join jig reference line
		private readonly List<ScrewInfo> _jointScrews = new List<ScrewInfo>();
		private readonly List<ScabConnection> _scabConnections = new List<ScabConnection>();
		private readonly List<MomentConnection> _momentConnections = new List<MomentConnection>();
		/// <summary>
		/// Keyed by joint id; AddBearingPolygon overwrites any earlier rectangle stored for the
		/// same joint.
		/// </summary>
		private Dictionary<int, Rectangle> _bearingPolygonMap = new Dictionary<int, Rectangle>();
		private readonly List<Notch> _notches = new List<Notch>();
		private readonly List<Accident> _accidents = new List<Accident>();
		private bool _useVariantLabels;
		private double _screwTextSize;
		private readonly List<NailCluster> _nailClusters = new List<NailCluster>();

		private bool _isInvertedMemberType;

		private DiagramOptions _options;

		// Shapes 
		private readonly List<ShapeDefinition> _shapeDefinitions = new List<ShapeDefinition>();

		//Moved members displayed around above chord. lazy calc
		private List<BeamPocket> _beamPockets;

		//Member texts
		private readonly List<MemberText> _memberTexts = new List<MemberText>();
		/// <summary>
		/// Slot 0 holds the default settings: FindMemberTextSettings falls back to it,
		/// DefaultMemberTextSettings reads it and UpdateDefaultMemberTextSettings replaces it, so
		/// entries are only ever appended after it.
		/// </summary>
		private readonly List<MemberTextSettings> _memberTextSettings = new List<MemberTextSettings>();

		/// <summary>
		/// Null until the first AddPlywood call, so PlywoodSheets returns null for a shape without
		/// sheets.
		/// </summary>
		private List<Plywood> _plywoodSheets;

		private bool _drawStrongbackBlocks;

		private ShapeDefinition _shapeDefinition;
		private double _angle;

		//Dimensions
		private readonly List<OutlineSegment> _outlineSegments = new List<OutlineSegment>();

		private HashSet<string> _memberLabelsSeen;

		private Rectangle _zoomRectangle;
		private Rectangle _clipRectangle;

		private double _plateLocationTolerance;

		#region Properties

		public Vector2 Apex
		{
			get
			{
				return _apex;
			}

			set
			{
				_apex = value;
			}
		}

		public Vector2 LowerApex
		{
			get
			{
				return _lowerApex;
			}

			set
			{
				_lowerApex = value;
			}
		}

		public Vector2 JigReference
		{
			get
			{
				return _jigReference;
			}
			set
			{
				_jigReference = value;
			}
		}

		public double JigReferencePointSize
		{
			get
			{
				return _jigRefPointSize;
			}
			set
			{
				_jigRefPointSize = value;
			}
		}

		/// <summary>
		/// Picks the joint with the smallest reference Y, with the first one winning ties, and
		/// returns its absolute vertical distance to the jig reference, or 0 with no joints.
		/// Example: a lowest joint at Y -120 and a jig reference at Y -20 give 100.
		/// </summary>
		public double JigHeight
		{
			get
			{
				Joint lowestJoint = null;

				foreach (var joint in _joints)
				{
					if (lowestJoint == null)
					{
						lowestJoint = joint;
					}
					else if (joint.ReferencePoint.Y < lowestJoint.ReferencePoint.Y)
					{
						lowestJoint = joint;
					}
				}

				if (lowestJoint == null)
				{
					return 0.0;
				}

				return Math.Abs(lowestJoint.ReferencePoint.Y - _jigReference.Y);
			}
		}

        /// <summary>
        /// Looks only at haunch joints and at each distinct member id, compared upper-cased so "b1"
        /// and "B1" count once. Each id must resolve to a horizontal Chord-type member. It keeps
        /// the smallest topmost Y starting from 0, so only tops below zero count, and returns its
        /// magnitude. Example: tops at -40 and -65 give 65; tops all above zero give 0.
        /// </summary>
        public double PratchHeight
        {
            get
            {
                var highestPratch = 0.0;
                var inspectedMembers = new HashSet<string>();
                foreach (var joint in _joints)
                {
                    if (joint.Style != JointType.Haunch)
                    {
                        continue;
                    }

                    foreach (var memberId in joint.MemberIds)
                    {
                        if (!inspectedMembers.Add(memberId.ToUpperInvariant()))
                        {
                            continue;
                        }

                        if (!TryFindMemberById(memberId, out Member haunchMember))
                        {
                            continue;
                        }

                        if (!haunchMember.IsHorizontal())
                        {
                            continue;
                        }

                        if (haunchMember.MemberType != CutMemberType.Chord)
                        {
                            continue;
                        }

                        highestPratch = Math.Min(haunchMember.GetExtremity(ExtremityType.Topmost).Y, highestPratch);
                    }
                }

                return Math.Abs(highestPratch);
            }
        }

        public Outline Outline => _outline;

        /// <summary>
        /// Gets the default value of MemberTextSettings, that is, a MemberTextSettings object
        /// that handles MemberType.Unknown, MemberTypeSpecialization.NoSpecialization.
        /// </summary>
        public MemberTextSettings DefaultMemberTextSettings
        {
            // Relies on the constructor having placed the default settings in slot 0.
            get { return _memberTextSettings[0]; }
        }

	    #endregion

		public Rectangle ZoomRectangle
		{
			get
			{
				return _zoomRectangle;
			}
			set
			{
				_zoomRectangle = value;
			}
		}

		public Rectangle ClipRectangle
		{
			get
			{
				return _clipRectangle;
			}
			set
			{
				_clipRectangle = value;
			}
		}

		public ShapeDefinition ShapeDefinition
		{
			get
			{
				return _shapeDefinition;
			}
		}

		public List<Joint> Joints => _joints;

		public IList<Member> Members => _members;

		public IList<Member> PosiMembers => _posiMembers;

		public IList<Member> OutlineMembers => _pretendMembers;

		public IList<Member> OutlinePosiMembers => _pretendPosiMembers;

		public IList<Plywood> PlywoodSheets => _plywoodSheets;

		public IList<MomentConnection> MomentConnections => _momentConnections;

		public IList<ScabConnection> ScabConnections => _scabConnections;

		public IList<NailCluster> NailClusters => _nailClusters;

		public IList<Notch> Notches => _notches;

		/// <summary>
		/// The angle in degrees.
		/// </summary>
		public double TrussAngle
		{
			get
			{
				return _angle;
			}
		}

	    internal List<BeamPocket> BeamPockets
		{
			get
			{
				// Computed by FindBeamPockets on first read and reused while the field stays set.
				if (_beamPockets == null)
				{
					FindBeamPockets();
				}

				return _beamPockets;
			}
		}

		internal double PlateLocationTolerance
		{
			get
			{
				return _plateLocationTolerance;
			}

			set
			{
				_plateLocationTolerance = value;
			}
		}

		public Shape(DiagramOptions outputOptions)
		{
			_options = outputOptions;
			_apex = Vector2.Origin;
			_useExternalPolygon = false;
			_screwTextSize = 8.0;
			_useVariantLabels = true;
			_drawStrongbackBlocks = true;
			_shapeDefinition = ShapeDefinition.Duo;
			_isInvertedMemberType = false;
			_angle = 0.0;

			// The first default is added unconditionally so slot 0 exists before
			// UpdateDefaultMemberTextSettings overwrites it.
			var defaultSetting = new MemberTextSettings(_options.MemberTextStyle.DefaultStyle);

			_memberTextSettings.Add(defaultSetting);

			var styleTexts = _options.MemberTextStyle;

			if (styleTexts != null)
			{
				// The replacement default is tagged Unknown, so it also answers lookups for that
				// member type.
				defaultSetting = new MemberTextSettings(styleTexts.DefaultStyle)
				                 {
				                 	MemberType = CutMemberType.Unknown
				                 };

				UpdateDefaultMemberTextSettings(defaultSetting);

				// Each specialization either replaces the setting with the same type and
				// specialization pair or is appended after the default.
				foreach (var memberTypeTextStyle in styleTexts.MemberTypeSpecializations)
				{
					var memberTextSettings = new MemberTextSettings(memberTypeTextStyle);

					UpdateMemberTextSettings(memberTextSettings);
				}
			}

			_zoomRectangle = new Rectangle();
		}

		/// <summary>
		/// Add a variant when we are reading points or other data
		/// </summary>
		public void AddVariant(IJackVariant data, Colour variantColour, Vector2Collection topSegmentPoints, Vector2Collection bottomSegmentPoints)
		{

			// Nothing is attached when neither segment is valid.
			if (data.IsTopValid || data.IsBottomValid)
			{
				// These flags start true only for valid segments and clear once a segment is
				// attached. Each segment therefore goes to at most one member, and the loop stops
				// early once both are placed.
				var isTopSegmentNotFound = data.IsTopValid;
				var isBottomSegmentNotFound = data.IsBottomValid;

				for (var index = 0; index < _members.Count && (isTopSegmentNotFound || isBottomSegmentNotFound); index++)
				{
					var member = _members[index];

					// Skips members that cannot take a valid segment: Chord members take the top
					// segment, BottomChord members take the bottom one.
					if ((member.MemberType != CutMemberType.Chord || !data.IsTopValid) &&
					    (member.MemberType != CutMemberType.BottomChord || !data.IsBottomValid))
					{
						continue;
					}

					// The member is tested as the straight line from its first to its last polygon
					// point.
					var endPointIndex = member.NumberOfPoints - 1;

					// The first four segment points are tried in turn. When one lies on the member
					// line within 0.5, a variant is built from the whole segment, coloured, linked
					// to its source data and added to the member. Each valid segment collection
					// needs at least four points.
					for (var pointIndex = 0; pointIndex < 4; pointIndex++)
					{
						if (isTopSegmentNotFound && member.MemberType == CutMemberType.Chord &&
						    Legacy.IsPointOnLseg(topSegmentPoints[pointIndex], member.Points[0], member.Points[endPointIndex], 0.5))
						{
                            var topSegmentVariant = new JackVariant();
						    topSegmentVariant.InitialiseData(data.Name, data.Quantity, topSegmentPoints, false);
                            topSegmentVariant.UpdateColour(variantColour);
                            topSegmentVariant.Source = data;

							member.AddVariant(topSegmentVariant);

							isTopSegmentNotFound = false;
						}
						if (isBottomSegmentNotFound && member.MemberType == CutMemberType.BottomChord &&
						    Legacy.IsPointOnLseg(bottomSegmentPoints[pointIndex], member.Points[0], member.Points[endPointIndex], 0.5))
						{
							var bottomSegmentVariant = new JackVariant();
							bottomSegmentVariant.InitialiseData(data.Name, data.Quantity, bottomSegmentPoints, false);
							bottomSegmentVariant.UpdateColour(variantColour);
							bottomSegmentVariant.Source = data;

							member.AddVariant(bottomSegmentVariant);

							isBottomSegmentNotFound = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Add a truss member to the shape. These are polygon points used for analysis
		/// including chord and webs but only some MemberTypes are added here.
		/// </summary>
		public void AddPolygon(Member member)
		{
			_members.Add(member);
		}

		public void AddPosiPolygon(Member member)
		{
			_posiMembers.Add(member);
		}

		public void AddPretendPolygon(Member member)
		{
			_pretendMembers.Add(member);
		}

		public void AddPretendPosiPolygon(Member member)
		{
			_pretendPosiMembers.Add(member);
		}

		public void AddPlywood(Plywood sheet)
		{
			if (_plywoodSheets == null)
			{
				_plywoodSheets = new List<Plywood>();
			}

			_plywoodSheets.Add(sheet);
		}

		public bool AddBearingPolygon(int jointId, Rectangle bearingExtents)
		{
			_bearingPolygonMap[jointId] = bearingExtents;
			return true;
		}

		/// <summary>
		/// Stores the member polygon with Y mirrored by a (1, -1) scale, keyed by the member id;
		/// the result is always true.
		/// </summary>
		public bool AddAccident(Member member)
		{
			var accident = new Accident();

			accident.PolygonPoints = member.Points.ScaleTo(new Vector2(1.0, -1.0));
			accident.MemberId = member.Id;

			_accidents.Add(accident);

			return true;
		}

		/// <summary>
		/// The notch is kept only when its member id matches an added member, ignoring case. The
		/// result is true either way, so callers cannot tell a dropped notch from a stored one.
		/// </summary>
		public bool AddNotch(Notch notch)
		{
			var memberId = notch.MemberId;
			var foundId = false;

			foreach (var member in _members) 
			{
				//non-casesensitive string comparison to find member id
				if (string.Compare(member.Id, memberId, true) == 0)
				{
					foundId = true;
					break;
				}
			}

			if (foundId)
			{
				_notches.Add(notch);
			}

			return true;
		}

		#region MemberText methods

		/// <summary>
		/// Calculates the appropriate extra text offset for the given member type.
		/// </summary>
		internal double CalculateMemberTextExtraOffset(CutMemberType memberType)
		{
			// Starts from zero and applies, through UpdateOffset, the type's unspecialized
			// settings, or the default settings when the type has none.
			var extraOffset = 0.0;
			MemberTextSettings memberTextSettings;

            if (TryFindMemberTextSettings(memberType, MemberTypeSpecialization.NoSpecialization, out memberTextSettings))
			{
				 
				extraOffset = UpdateOffset(extraOffset, memberTextSettings);
			}
			else
			{
				extraOffset = UpdateOffset(extraOffset, DefaultMemberTextSettings);
			}
			
			return extraOffset;
		}

		/// <summary>
		/// Calculates the offset between the normal dimension text and a Scab Brace dimension text.
		/// Use MemberType.Scab specific settings if available.
		/// </summary>
		internal double CalculateScabMemberTextExtraOffset()
		{
			// Returns zero when the shape has no scab member.
			var extraOffset = 0.0;

            if (HasMemberOfType(CutMemberType.Scab))
            {
                MemberTextSettings memberTextSettings;

			    // The centre and brace specializations each add their offset when present.
			    var hasScabCentreSpecialization = TryFindMemberTextSettings(CutMemberType.Scab,
				    MemberTypeSpecialization.ScabMemberCentre, out memberTextSettings);

			    if (hasScabCentreSpecialization)
			    {
				    extraOffset = UpdateOffset(extraOffset, memberTextSettings);
			    }

			    var hasScabBraceSpecialization = TryFindMemberTextSettings(CutMemberType.Scab,
				    MemberTypeSpecialization.ScabBraceLine, out memberTextSettings);

			    if (hasScabBraceSpecialization)
			    {
				    extraOffset = UpdateOffset(extraOffset, memberTextSettings);
			    }

			    bool hasScabGeneralSpecialization;
			    
				// With both specializations present, the general scab settings are not consulted.
				// Otherwise the general scab settings are added when found, and the defaults only
				// when those are missing too. Example: with centre settings only, the offset is
				// centre plus default.
				if (hasScabCentreSpecialization && hasScabBraceSpecialization)
			    {
				    hasScabGeneralSpecialization = true;
			    }
			    else
			    {
				    hasScabGeneralSpecialization = TryFindMemberTextSettings(CutMemberType.Scab, 
					    MemberTypeSpecialization.NoSpecialization, out memberTextSettings);

				    if (hasScabGeneralSpecialization)
				    {
					    extraOffset = UpdateOffset(extraOffset, memberTextSettings);
				    }
			    }

			    if (!hasScabGeneralSpecialization)
			    {
				    extraOffset = UpdateOffset(extraOffset, DefaultMemberTextSettings);
			    }
            }

			return extraOffset;
		}

		/// <summary>
		/// Using a member ID, find the member and the start and end of its line.
		/// </summary>
		public bool TryFindMemberLine(int memberType, string memberId, out Vector2 start, out Vector2 end)
		{
			Member foundMember = null;
			var foundId = false;

			// Lookups scan the members in order with a case-insensitive id match, and the first
			// match wins.
			foreach (var member in _members)
			{
				//non-casesensitive string comparison to find member id
				if (string.Compare(member.Id, memberId, true) == 0)
				{
					foundMember = member;
					foundId = true;
					break;
				}
			}

			if (foundId)
			{
				// Type 0 takes the ends FindLineEnd gives for its true flag; any other value takes
				// its false-flag ends.
				if (memberType == 0)
				{
					start = foundMember.FindLineEnd(0, true);
					end = foundMember.FindLineEnd(1, true);
				}
				else 
				{
					start = foundMember.FindLineEnd(0, false);
					end = foundMember.FindLineEnd(1, false);
				}
			}
			else
			{
				// An unknown id yields the origin for both ends and returns false.
				start = Vector2.Origin;
				end = Vector2.Origin;
			}

			return foundId;
		}

		/// <summary>
		/// Using a member ID, find the member and its depth.
		/// </summary>
		public double CalculateMemberDepth(string memberId)
		{
			Member foundMember = null;
			var foundId = false;
			double dist = 0.0;

			foreach (var member in _members)
			{
				//nonsensitive string comparison to find member id
				if (string.Compare(member.Id, memberId, true) == 0)
				{
					foundMember = member;
					foundId = true;
					break;
				}
			}

			if (foundId)
			{
				// Builds one line from each flag of FindLineEnd and returns the absolute distance
				// between them. The result is 0 when the id is unknown or when either line cannot
				// be built, that is when CalcLinePointPoint2 does not return a positive value.
				var start = foundMember.FindLineEnd(0, true);
				var end = foundMember.FindLineEnd(1, true);
				var jstart = foundMember.FindLineEnd(0, false);
				var jend = foundMember.FindLineEnd(1, false);
				
				LineEquation2 line = default(LineEquation2);
				
				if (Legacy.CalcLinePointPoint2(ref line, start, end) > 0)
				{
					LineEquation2 mline = default(LineEquation2);

					if (Legacy.CalcLinePointPoint2(ref mline, jstart, jend) > 0)
					{
						dist = Math.Abs(Legacy.GetLineDistAbove(mline, line));
					}
				}
			}
			
			return dist;
		}

		/// <summary>
		/// Using a member ID, find the member and its angle in degrees.
		/// </summary>
		public double CalculateMemberAngle(string memberId)
		{
			Member foundMember = null;
			var foundId = false;
			double angle = 0.0;

			foreach (var member in _members)
			{
				//case insensitive string comparison to find member id
				if (string.Compare(member.Id, memberId, true) == 0) 
				{
					foundMember = member;
					foundId = true;
					break;
				}
			}

			if (foundId)
			{
				// Returns 0 for an unknown id.
				angle = foundMember.FindMemberAngle();
			}

			return angle;
		}

		public double FindVariantGap(OutputContext output)
		{
			double angle = 0.0;

			// Returns 0 when variant labels are off. Otherwise it returns the largest
			// CheckVariantText result over members with variant points, and never less than zero.
			if (_useVariantLabels)
			{
				double largest = 0.0;

				if (_members.Count > 0)
				{
					foreach (var member in _members)
					{
						if (member.JackVariantPoints.Count > 0)
						{
							angle = CheckVariantText(output, member, false);
						}

						if (angle > largest)
						{
							largest = angle;
						}
					}
				}

				angle = largest;
			}

			return angle;
		}

		public MemberTextSettings FindMemberTextSettings(CutMemberType memberType, MemberTypeSpecialization memberTypeSpecialization)
		{
			MemberTextSettings foundTypeSetting = null;

			// First we see if we can find a settings object matching both the given MemberType
			// and the given MemberTypeSpecialization. If we can't find such one, but we can find
			// one matching only the MemberType, it will be used.
			foreach (var setting in _memberTextSettings)
			{
				if (setting.MemberType == memberType)
				{
					if (setting.MemberTypeSpecialization == memberTypeSpecialization)
					{
						return setting;
					}
					else if (setting.MemberTypeSpecialization == MemberTypeSpecialization.NoSpecialization)
					{
						// The last unspecialized setting for the type becomes the fallback, while
						// an exact match returns at once wherever it appears in the list.
						foundTypeSetting = setting;
					}
				}
			}

			if (foundTypeSetting != null)
			{
				return foundTypeSetting;
			}

			// If no setting is found for both the given MemberType and the given MemberTypeSpecialization, and only
			// no such settings where found for the giber MemberType, then we fall back to the default
			// text settings.
			return _memberTextSettings[0];
		}

		internal bool TryFindMemberTextSettings(CutMemberType memberType, MemberTypeSpecialization memberTypeSpecialization, out MemberTextSettings memberTextSettings)
		{
			memberTextSettings = null;

			// First we see if we can find a settings object matching both the given MemberType
			// and the given MemberTypeSpecialization. If we can't find such one, return false.
			foreach (var setting in _memberTextSettings)
			{
				// Unlike FindMemberTextSettings this has no fallback to the type or the default;
				// the caller chooses what to do on false.
				if (setting.MemberType == memberType && setting.MemberTypeSpecialization == memberTypeSpecialization)
				{
					memberTextSettings = setting;
					return true;
				}
			}

			return false;
		}

		public MemberTextSettings FindMemberTextSettings(Member member, MemberTypeSpecialization memberTypeSpecialization)
		{
			// Tread a vertical tension member as a strut.
			CutMemberType memberType;
			// A vertical Chord-type member is looked up with OtherChord settings; every other
			// member uses its own type.
			if (member.IsVertical(false) && member.MemberType == CutMemberType.Chord)
			{
				memberType = CutMemberType.OtherChord;
			}
			else
			{
				memberType = member.MemberType;
			}

			return FindMemberTextSettings(memberType, memberTypeSpecialization);
		}

		public void UpdateMemberTextSettings(MemberTextSettings setting)
		{
			// Replaces the first entry with the same type and specialization pair in place,
			// keeping its position. Otherwise the setting is appended, which leaves slot 0 as the
			// default.
			for (var index = 0; index < _memberTextSettings.Count; index++)
			{
				var textSetting = _memberTextSettings[index];

				if (textSetting.MemberType != setting.MemberType || textSetting.MemberTypeSpecialization != setting.MemberTypeSpecialization)
				{
					continue;
				}

				_memberTextSettings[index] = setting;
				return;
			}

			_memberTextSettings.Add(setting);
		}

		public void UpdateDefaultMemberTextSettings(MemberTextSettings setting)
		{
			// Adds the setting only when the list is empty; otherwise it overwrites whatever slot
			// 0 holds.
			if (_memberTextSettings.Count < 1)
			{
				_memberTextSettings.Add(setting);
			}
			else
			{
				_memberTextSettings[0] = setting;
			}
		}

		public void CalculateMemberTextString(Member member, out string text, ref MemberTextSettings settings)
		{
			var builder = new StringBuilder();
			var hasText = false;

			// Switching ShowMemberLabel off here changes the caller's settings too, since they
			// arrive by ref.
			if (string.IsNullOrEmpty(member.Label))
			{
				settings.ShowMemberLabel = false;
			}

			if (settings.ShowMemberJoints)
			{
				var firstJointId = 0;
				var secondJointId = 0;

				// A joint reporting terminus 1 sets the first id and terminus 2 the second. Later
				// joints overwrite earlier ones, and a missing end prints as 0, e.g. "3 - 0".
				foreach (var joint in _joints)
				{
					int terminusId;

					if (joint.ContainsJoint(member.Id, out terminusId) <= -1)
					{
						continue;
					}

					if (terminusId == 1)
					{
						firstJointId = joint.Id;
					}
					else if (terminusId == 2)
					{
						secondJointId = joint.Id;
					}
				}

				builder.AppendFormat("{0} - {1}", firstJointId, secondJointId);
				hasText = true;
			}

			if (settings.ShowMemberLabel)
			{
				if (hasText)
				{
					builder.Append("  ");
				}

				builder.Append(member.Label);
				hasText = true;
			}

			if (settings.ShowMemberSize)
			{
				// Width wins over depth, which wins over the size string, and the size string is
				// used only when neither odd flag is set. Width and depth are rounded to whole
				// numbers with invariant culture, so 89.6 prints as 90.
				var showWidth = settings.ShowJustWidth || (settings.ShowOddWidth && member.HasOddWidth);
				var showDepth = settings.ShowJustDepth || (settings.ShowOddDepth && member.HasOddDepth);
				var showSize = !settings.ShowOddWidth && !settings.ShowOddDepth;

				if (hasText && (showWidth || showDepth || showSize))
				{
					// "=" joins the size to a label, and two spaces join it to joint ids alone.
					// Example: joints 3 and 7, label W2, size S and grade G give "3 - 7  W2=SxG".
					builder.Append(settings.ShowMemberLabel ? "=" : "  ");
				}

				if (showWidth)
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, "{0:F0}", member.Width);
				}
				else if (showDepth)
				{
					builder.AppendFormat(CultureInfo.InvariantCulture, "{0:F0}", member.Depth);
				}
				else if (showSize)
				{
					builder.Append(member.Size);
				}

				// hasText becomes true even when no size text was appended, so a following grade
				// still gets its "x".
				hasText = true;
			}

			if (settings.ShowMemberGrade)
			{
				if (hasText)
				{
					builder.Append("x");
				}

				builder.Append(member.Grade);
			}

			text = builder.ToString();
		}

		public void CreateMemberText(OutputContext output, bool drawVariantText, bool suppressStackText, bool isJointBlowup, MemberTextSettings settings, Member member, ref string text, out ImageTextSettings imageSettings)
		{
			imageSettings = new ImageTextSettings();
			// In the variant pass only variant text is produced; imageSettings keeps its fresh
			// values and text is left untouched.
			if (drawVariantText)
			{
				if (_useVariantLabels && member.JackVariantPoints.Count > 0)
				{
                    // Generates text for the variant (or none at all if there isn't enough space)
					CheckVariantText(output, member, true);
				}
			}
			else
			{
				double angle = 0.0;
				LineEquation2 line = default(LineEquation2);

				// Rotated text follows the first found member line, else the line from the first
				// to the last polygon point; without rotation the angle stays 0.
				if (IsMemberTextRotated(member, settings))
				{
				    if (member.HasFoundLines)
				    {
				        angle = Angle.RadiansToDegrees(Legacy.GetLineAngle(member.MemberLines[0].Line)); 
				    }
                    else if (Legacy.CalcLinePointPoint2(ref line, member.Points[0], member.Points[member.NumberOfPoints - 1]) > 0)
				    {
				        angle = Angle.RadiansToDegrees(Legacy.GetLineAngle(line));
				    }
				}

                if (member.HasOddWidth || member.HasOddDepth)
				{
					if (_options.ShowOddSizedMembers)
					{
					    //don't add duplicates
					    if (text.IndexOf(member.Id) < 0)
					    {
                            text = member.Id + " " + text;
                        }
                    }
				}

				// Depending on the ShowTextUpward and ShowTextDownward flagsm we might have to flip the rotation angle by 180 degrees.
				// We do this by adding 180 to the angle if it's past 90 degrees 
				if (angle > 90 && angle < 270)
					angle += 180;

			    angle = angle*(-1);

				imageSettings.Angle = angle;

				imageSettings.TextSize = settings.TextSize;

				// The stack count is appended only when joints are hidden and suppression is
				// requested, e.g. "W2 x3".
				if (!settings.ShowMemberJoints && member.NumberOfStackedChords > 1 && suppressStackText)
				{
					text = string.Format("{0} x{1}", text, member.NumberOfStackedChords);
				}

				double dist;

				// One of three placement methods sets the location and flag, and the distance it
				// returns feeds the length annotation below.
				if (!isJointBlowup)
				{
					if (settings.IsInside)
					{
						dist = CalculateTextLocationInside(output, member, text, settings, out imageSettings.Flag, out imageSettings.Location);
					}
					else
					{
						dist = CalculateTextLocation(output, member, settings, out imageSettings.Flag, out imageSettings.Location);
					}
				}
				else
				{
					dist = CalculateTextLocationInsideJointBlowup(output, ref imageSettings, member, text);
				}

				if (settings.ShowMemberLength)
				{
					AdjustTextForLength(output, ref text, dist, member, settings);
				}
			}
		}

		public void CalculateMemberText(OutputContext output, bool drawVariantText, bool suppressStackText, int jointId = 0)
		{
			// The list is rebuilt from scratch on each call, and nothing is produced when the
			// default settings carry no settings.
			if (_memberTexts.Count > 0)
			{
				_memberTexts.Clear();
			}

			if (!DefaultMemberTextSettings.HasSettings())
			{
				return;
			}

			foreach (var member in _members)
			{
				CreateMemberText(member, output, drawVariantText, suppressStackText, jointId);
			}

			// Posi members get text only when the option is on, and only after the main members.
			if (!_options.ShowPosiStrutMemberText)
			{
				return;
			}

			// We need to create text for posi strut members too. 
			foreach (var member in _posiMembers)
			{
				CreateMemberText(member, output, drawVariantText, suppressStackText, jointId);
			}
		}

		internal void CalculatePlanMemberText(OutputContext output)
		{
			if (_memberTexts.Count > 0)
			{
				_memberTexts.Clear();
			}

			if (!DefaultMemberTextSettings.HasSettings())
			{
				return;
			}

			// The ids of the members at the lowest and highest X are found once and passed to each
			// member's plan text.
			CalculatePlanEndMembers(out var minXId, out var maxXId);

			foreach (var member in _members)
			{
				CreatePlanMemberText(member, output, minXId, maxXId);
			}
		}

		/// <summary>
		/// Returns the character length of the longest text, or 0 when the list is empty.
		/// </summary>
		public int CalculateMaxMemberTextLength()
		{
			var length = 0;

			foreach (var memberText in _memberTexts)
			{
				length = Math.Max(memberText.Text.Length, length);
			}

			return length;
		}

		public void DrawMemberText(OutputContext output, DimensionStyleOverride styleOverride, ColourParser colourParser)
		{
			output.SelectPen(PenList.Main, Colour.Black);

			output.GetFont(out var font, FontList.Standard);

			// Allow the dimension style to override some text properties.
			var fontSizeOverridden = false;
			var isOpaqueOverridden = false;
			var isOpaque = false;

			// Each override property is applied only when present; absent properties leave the
			// selected font as it is.
			if (styleOverride != null)
			{
				if (styleOverride.TryGetStringProperty("FontName", out var fontName))
				{
					font.Name = fontName;
				}

				if (styleOverride.TryGetSizeProperty("FontSize", out var fontSize))
				{
					// The override size is scaled by a fixed factor, and it then replaces each
					// text's own size for the whole loop.
					font.Height = fontSize*2834.645669291339;
					fontSizeOverridden = true;
				}

				if (styleOverride.TryGetDoubleProperty("FontWeight", out var weight))
				{
					font.Weight = weight;
				}

				var style = default(TextStyle);

				if (styleOverride.TryGetEnumProperty<TextStyle>("TextStyle", ref style))
				{
					switch (style)
					{
						case TextStyle.Regular:
							font.IsItalic = false;
							font.IsUnderlined = false;
							font.IsStrikeThrough = false;
							break;
						case TextStyle.Bold:
							font.IsItalic = false;
							font.IsUnderlined = false;
							font.IsStrikeThrough = false;

							// Bold raises the weight to at least 700 but keeps a heavier one. Each
							// listed style clears the other decorations, and unlisted values leave
							// the font alone.
							if (font.Weight < 700.0)
							{
								font.Weight = 700.0;
							}
							break;
						case TextStyle.Italic:
							font.IsItalic = true;
							font.IsUnderlined = false;
							font.IsStrikeThrough = false;
							break;
						case TextStyle.Underline:
							font.IsItalic = false;
							font.IsUnderlined = true;
							font.IsStrikeThrough = false;
							break;
					}
				}

				// Colour and opacity overrides are read only when a colour parser is supplied.
				if (colourParser != null)
				{
					var colour = default(Colour);

					if (styleOverride.TryGetColourProperty("TextColour", colourParser, ref colour))
					{
						output.TextColour = colour;
					}

					if (styleOverride.TryGetBoolProperty("IsOpaque", out isOpaque))
					{
						isOpaqueOverridden = true;
						output.IsOpaque = isOpaque;
					}
				}
			}

			foreach (var memberText in _memberTexts)
			{
				double angle;

				// Text within 0.1 of -90 degrees keeps its angle; every other angle goes through
				// the output's AlterOrientation.
				if (Tolerance.IsNearEqual(memberText.Angle, -90.0, 0.1))
				{
					angle = memberText.Angle;
				}
				else
				{
					angle = output.AlterOrientation(memberText.Angle);
				}

                if (!fontSizeOverridden)
                {
                    // Without a size override, each text uses its own stored size.
                    font.Height = memberText.TextSize;
                }

			    font.Angle = angle;

				//cache previous render font
				var lastFont = font.Clone() as Font;

				output.CurrentFont = lastFont;
				output.TextAlign = memberText.TextAlignment;

				// Per-text opacity is switched on for that text alone and back off afterwards,
				// unless an override set opacity for the whole run.
				if (memberText.IsOpaque && !isOpaqueOverridden)
				{
					output.IsOpaque = true;
				}

				output.DrawWorldText(memberText.Location.X, memberText.Location.Y, memberText.Text);

				if (memberText.IsOpaque && !isOpaqueOverridden)
				{
					output.IsOpaque = false;
				}

				output.SelectStockObject(StockObject.SystemFont);

				lastFont = null;
			}
			
			// Text colour is reset to black, and an overridden opacity is switched off, so later
			// drawing starts from plain settings.
			output.TextColour = Colour.Black;

			if (isOpaqueOverridden)
			{
				output.IsOpaque = false;
			}

			output.SelectStockObject(StockObject.NullPen);
		}

		#endregion
	}
}
