/*
 * Turns an input design problem into an EngineeredConnection with a text description and a
 * connection point. It holds one supporting construct that carries the loads of every supported
 * member, plus one supported construct per supported member. Each construct gets a single
 * ConstructElement whose outline ring is built from a RingCreationArgs and then becomes the
 * construct's profile. The supporting member's ring dimensions are kept in the static
 * _supportingDimensions. The supporting collection writes that field, and the supported collection
 * and the connection location read it afterwards, so that order of calls must hold. Defaults and
 * tolerances that carry units come from DesignValueFactory.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

using LormeNix.Foundation;
using LormeNix.Geometry;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectorSelectionEngine.Interfaces;



namespace LormeNix.ConnectionDesign.Objects
{
    /// <summary>
    /// Used to create an engineered connection from an input design problem.
    /// </summary>
    public static class ConnectionDesignEngineerdConnectionHelper
    {
        #region Public Methods

        /// <summary>
        /// Creates a engineered connection from an InputDesignProblem.  Must be logically sound.
        /// Supporting construct Elements require geometry.
        /// </summary>
        /// <param name="input"> Input Design problem</param>
        /// <returns>Fully hydrated engineered connection ready for serialization in the connection design and member software.</returns>
        public static EngineeredConnection GetEngineeredConnection(IInputDesignProblem input)
        {
            // This must run first: besides building the supporting construct, it stores the
            // supporting ring dimensions in _supportingDimensions, which the next line and
            // SetSupportingConstructConnectionLocation both read.
            EngineeredConstructCollection supportingConstructCollection = CreateSupportingConstructCollection(input);
            EngineeredConstructCollection supportedConstructs = CreateSupportedConstructCollection(input, _supportingDimensions);
            string description = string.Empty;
            // A trace file name can only be read from the concrete InputDesignProblem type; for
            // any other implementation, or an empty name, the description is built from the member
            // texts below.
            if (input is InputDesignProblem)
            {
                description = (input as InputDesignProblem).TraceFileName;
            }
            if (string.IsNullOrEmpty(description))
            {
                // The fallback joins the supporting member's text and every supported member's
                // text, e.g. "GirderOrBeam: 1.75x11.88 LVL 2 ply to RafterOrJoist: 1.50x9.25 DF".
                description = System.String.Format("{0} to {1}",
                MaterialString((ISupportingMember)input.SupportingMember),
                MaterialString((IEnumerable<ISupportedMember>)input.SupportedMembers));
            }

            Point2D connectionLocation = SetSupportingConstructConnectionLocation(supportingConstructCollection, supportedConstructs);
            // Both the product filter and the ConnectionType come from input.Type; an unmapped
            // connector type throws from either conversion, after the constructs have already been
            // built.
            EngineeredConnection result =
            new EngineeredConnection(description, connectionLocation,
              supportingConstructCollection, supportedConstructs, true, input.Type.ToConnectorProductFilterType(), false);
            result.ConnectionType = GetConnectionType(input.Type);
            return result;
        }

        /// <summary>
        /// Converts ConnectorSelectionEngine.Interfaces.ConnectorType to ConnectionDesign.Interfaces.ConnectorProductFilterType
        /// </summary>
        /// <param name="connectorType">ConnectorSelectionEngine.Interfaces.ConnectorType to convert.</param>
        /// <returns>ConnectionDesign.Interfaces.ConnectorProductFilterType</returns>
        public static ConnectorProductFilterType ToConnectorProductFilterType(this ConnectorType connectorType)
        {
            ConnectorProductFilterType result = default(ConnectorProductFilterType);

            // Maps the four connector types one to one by name, with Hanger becoming Hangers; any
            // other value throws instead of returning the default filter.
            switch (connectorType)
            {
                case ConnectorType.Hanger:
                    result = ConnectorProductFilterType.Hangers;
                    break;
                case ConnectorType.Plate:
                    result = ConnectorProductFilterType.Plate;
                    break;
                case ConnectorType.CrossingPlateLocal:
                    result = ConnectorProductFilterType.CrossingPlateLocal;
                    break;
                case ConnectorType.CrossingPlateQuad:
                    result = ConnectorProductFilterType.CrossingPlateQuad;
                    break;
                default:
                    throw new System.Exception("Invalid ConnectorType");
            }
            return result;
        }

        #endregion Public Methods

        #region Private Methods

        private static ConnectionType GetConnectionType(ConnectorType connectorType)
        {
            // Only CrossingPlateLocal is a cross connection; Hanger, Plate and CrossingPlateQuad
            // are butt connections, and any other value throws.
            switch (connectorType)
            {
                case ConnectorType.Hanger:
                case ConnectorType.Plate:
                case ConnectorType.CrossingPlateQuad:
                    return ConnectionType.Butt;
                case ConnectorType.CrossingPlateLocal:
                    return ConnectionType.Cross;
                default:
                    throw new System.Exception("Invalid ConnectorType");
            }
        }

        /// <summary>
        /// Reads only the first construct of each collection and the shared _supportingDimensions,
        /// writes the point onto the supporting construct and returns it for the
        /// EngineeredConnection.
        /// </summary>
        private static Point2D SetSupportingConstructConnectionLocation(EngineeredConstructCollection supportingContructs, EngineeredConstructCollection supportedContructs)
        {
            EngineeredConstruct supporting = supportingContructs[0];
            EngineeredConstruct supported = supportedContructs[0];
            // Horizontal position is the default spacing, where supported connection points are
            // placed, plus half the first supported member's total thickness.
            float x = DesignValueFactory.DefaultSpacing + 0.5f * supported.TotalThickness;
            // Vertical position is the supporting ring's Y offset plus the supported upper
            // connection point's Y, less the element depth; e.g. offset 120, upper point 11.875
            // and depth 9.25 give 122.625. UpperConnectionPoint must already be set, as .Value is
            // read.
            float y = _supportingDimensions.Offset.Y + supported.UpperConnectionPoint.Value.Y - supported.ElementDepth;
            Point2D connectionLocation = new Point2D(x, y);
            supporting.ConnectionLocation = connectionLocation;
            return connectionLocation;
        }


        private static EngineeredConstructCollection CreateSupportedConstructCollection(IInputDesignProblem input, RingCreationArgs supportingDimensions)
        {
            EngineeredConstructCollection result = new EngineeredConstructCollection();
            // Running distance along the supporting member: the first supported member sits one
            // default spacing along, the second two spacings, and so on.
            float lastOffset = 0.0f;
            foreach (ISupportedMember member in input.SupportedMembers)
            {
                lastOffset += DesignValueFactory.DefaultSpacing;
                EngineeredConstruct engineeredConstruct = CreateSupportedConstruct(member, input, supportingDimensions, lastOffset);
                result.Add(engineeredConstruct);
                // Each supported construct carries only its own member's loads, while the
                // supporting construct receives the loads of all members.
                engineeredConstruct.OverallConnectionLoads.AddRange(GetConnectionLoads(member));
            }
            return result;
        }

        private static EngineeredLoadCollection GetConnectionLoads(ISupportedMember supported)
        {
            EngineeredLoadCollection result = new EngineeredLoadCollection();
            // Forces whose magnitude is within ToleranceForce are dropped, so the collection holds
            // zero, one or two loads; upward and downward forces stay separate, each with its own
            // duration factor.
            if (System.Math.Abs(supported.UpwardLoad) > DesignValueFactory.ToleranceForce)
            {
                EngineeredLoad engineeredLoad = new EngineeredLoad();
                engineeredLoad.Duration = GetLdf(supported.UpwardLdf);
                engineeredLoad.ForceUp = new Nullable<float>(supported.UpwardLoad);
                result.Add(engineeredLoad);
            }
            if (System.Math.Abs(supported.DownwardLoad) > DesignValueFactory.ToleranceForce)
            {
                EngineeredLoad engineeredLoad = new EngineeredLoad();
                engineeredLoad.Duration = GetLdf(supported.DownwardLdf);
                engineeredLoad.ForceDown = new Nullable<float>(supported.DownwardLoad);
                result.Add(engineeredLoad);
            }
            return result;
        }

        private static string MaterialString(ISupportingMember member)
        {
            return MaterialString(member.WidthSinglePly, member.Depth, member.Plies, member.MaterialType.ToString(), member.Type.ToString());
        }

        /// <summary>
        /// Formats a member as type, width x depth to two decimals, material, and a ply count only
        /// above one; e.g. (1.75, 11.875, 2, "LVL", "GirderOrBeam") gives "GirderOrBeam: 1.75x11.88
        /// LVL 2 ply".
        /// </summary>
        private static string MaterialString(float width, float depth, int ply, string materialType, string structuralType)
        {
            StringBuilder materialString = new StringBuilder();
            materialString.AppendFormat("{0}:", structuralType);
            materialString.AppendFormat(" {0:0.00}x{1:0.00}", width, depth);
            materialString.AppendFormat(" {0}", materialType);
            if (ply > 1)
            {
                materialString.AppendFormat(" {0} ply", ply);
            }
            return materialString.ToString();
        }

        /// <summary>
        /// Joins each supported member's text with single spaces; an empty sequence yields an empty
        /// string.
        /// </summary>
        private static string MaterialString(IEnumerable<ISupportedMember> members)
        {
            StringBuilder result = new StringBuilder();
            foreach (ISupportedMember member in members)
            {
                if (result.Length != 0)
                {
                    result.Append(' ');
                }
                result.Append(MaterialString(member.WidthSinglePly, member.Depth, member.Plies, member.MaterialType.ToString(), member.Type.ToString()));
            }
            return result.ToString();
        }

        private static void SetIShapeConstructProperties(EngineeredConstruct construct, IInputDesignProblem input)
        {
            // ORs in the IJoist flag, keeping any material flags already set, and records the seat
            // length required with web stiffeners.
            construct.MaterialType |= DataMaterialType.IJoist;
            construct.WebStiffenerBearingLength = input.RequiredSeatLengthWithWebStiffeners;
        }
        private static void SetProfile(EngineeredConstruct engineeredConstruct)
        {
            // Uses the ring of the first element, so UpdateConstructElementProperties must have
            // set that ring before this runs.
            ConstructElement element = engineeredConstruct.GetFirstConstructElement();
            Profile profile = new Profile();
            profile.Add(element.Ring);
            engineeredConstruct.ObjectProfile = profile;
        }

        private static void UpdateConstructElementProperties(ConstructElement constructElement, RingCreationArgs memberDimensions,
            float memberWidthSinglePly, float memberDepth, float memberSlope)
        {
            // When the element is null or the factory returns no ring, the element is left
            // unchanged.
            if (constructElement != null)
            {
                Ring profileRing = LormeNix.ConnectionDesign.Objects.ElementRingFactory.CreateElementRing(memberDimensions);
                if (profileRing != null)
                {
                    constructElement.Ring = new Ring(profileRing);
                    constructElement.Thickness = memberWidthSinglePly;
                    constructElement.Depth = memberDepth;
                    // The element's slope stays in degrees, rounded to a whole degree, while the
                    // ring was built from the radian slope in memberDimensions.
                    constructElement.Slope = RoundToWholeDegree(memberSlope);
                }
            }
        }
        private static EngineeredConstruct CreateSupportedConstruct(ISupportedMember supported, IInputDesignProblem input,
            RingCreationArgs supportingDimensions, float distAlongSupporting)
        {
            // Ring height is the member depth and ring width is the total width of all plies; the
            // slope is converted to radians, and the offset is filled in below once topHeight is
            // known.
            RingCreationArgs memberDimensions =
                new RingCreationArgs(supported.Depth, supported.WidthSinglePly * supported.Plies, DesignValueFactory.DefaultLengthLinearMember, SlopeRadians(supported.Slope), new Point2D());
            ConstructElement constructElement = new ConstructElement();
            EngineeredConstruct result = CreateConstruct(constructElement);
            // Skew is rounded to whole degrees and shifted by 90, so an input of 0 is stored as 90
            // and 44.5 as 135.
            result.Skew = RoundToWholeDegree(supported.Skew) + 90;
            result.PlyQuantity = supported.Plies;
            // This default applies to joists and rafters; compression and tension members replace
            // it below.
            result.MaterialDepth = supported.Depth - supported.VerticalOffset;
            result.NoWebStiffenerBearingLength = input.RequiredSeatLength;
            result.Girder = false;
            result.TimberGroup = ConnectionDesignEngineerdConnectionHelper.TimberGroup(supported.MaterialType);
            result.SupportedOffset = supported.VerticalOffset;


            // Default connection points are measured from the supporting ring's base: the upper
            // point is at the supporting height plus the vertical offset, and the lower point is
            // one member depth below it.
            float upperConnectionPoint = supportingDimensions.TotalHeight + supported.VerticalOffset;
            float lowerConnectionPoint = supportingDimensions.TotalHeight + supported.VerticalOffset - memberDimensions.TotalHeight;

            switch (supported.Type)
            {
                case SupportedMemberType.RafterOrJoist:
                    {
                        if (supported.Category == SupportedMemberShape.IShape)
                        {
                            ISupportedIShapeMemberProperties supportedIShape = (ISupportedIShapeMemberProperties)supported.SupportedMemberProperties;
                            constructElement.WebThickness = supportedIShape.WebThickness;
                            // Web depth is the overall depth less both flanges, e.g. 11.875 with
                            // 1.375 flanges gives 9.125.
                            constructElement.WebDepth = supported.Depth - 2 * supportedIShape.FlangeDepth;
                            SetIShapeConstructProperties(result, input);
                        }
                        break;
                    }
                case SupportedMemberType.Compression:
                case SupportedMemberType.Tension:
                    {
                        result.MaterialType = DataMaterialType.Timber;
                        bool compression = (supported.Type == SupportedMemberType.Compression);
                        result.ConstructType = compression ? ConstructType.CompressionMember : ConstructType.TensionMember;
                        // Compression and tension members measure upward from the vertical offset
                        // instead: the points span from the offset to the offset plus the member
                        // depth.
                        result.MaterialDepth = supportingDimensions.TotalHeight - supported.VerticalOffset;
                        upperConnectionPoint = supported.VerticalOffset + memberDimensions.TotalHeight;
                        lowerConnectionPoint = supported.VerticalOffset;
                        break;
                    }
            }

            // Height of the supporting member's top at this member's distance along it, following
            // the supporting top slope.
            float topHeight = supportingDimensions.Offset.Y + supportingDimensions.TotalHeight
                + distAlongSupporting * (float)System.Math.Sin(supportingDimensions.TopSlope);
            // For a top sloping down, between 0 and -90 degrees, the height is lowered by a
            // further member width times the tangent of the slope's magnitude.
            if (supportingDimensions.TopSlope < 0 && supportingDimensions.TopSlope > -( System.Math.PI / 2))
            {
                topHeight -= memberDimensions.TotalWidth * (float)System.Math.Tan(System.Math.Abs(supportingDimensions.TopSlope));
            }
            // Moves from the supporting top to the member's bottom by adding the vertical offset
            // and subtracting the member depth; e.g. offset Y 120, height 11.875, flat top, offset
            // 0 and depth 9.25 give 122.625.
            topHeight += supported.VerticalOffset - supported.Depth;

            // The ring's bottom line passes through this offset; X follows the supporting ring's
            // offset.
            memberDimensions.Offset = new Point2D(supportingDimensions.Offset.X, topHeight);
            result.UpperConnectionPoint = new Point2D(DesignValueFactory.DefaultSpacing, upperConnectionPoint);
            result.LowerConnectionPoint = new Point2D(DesignValueFactory.DefaultSpacing, lowerConnectionPoint);

            // This must come before SetProfile, which reads the ring set here.
            UpdateConstructElementProperties(constructElement, memberDimensions, supported.WidthSinglePly, supported.Depth, supported.Slope);
            SetProfile(result);

            return result;
        }

        private static EngineeredConstruct CreateConstruct(ConstructElement constructElement)
        {
            // Every construct starts with its single element, an undefined application type, the
            // front connection face and Designed set; the callers override these per member type.
            EngineeredConstruct result = new EngineeredConstruct
            {
                ApplicationType = ApplicationType.Undefined,
                ConnectionFace = LormeNix.Pieces.ConnectionFace.Front,
                Designed = true,
                ElementCollection = { constructElement }
            };
            return result;
        }

        private static EngineeredConstructCollection CreateSupportingConstructCollection(IInputDesignProblem input)
        {
            EngineeredConstructCollection collection = new EngineeredConstructCollection();
            // The out argument writes the static _supportingDimensions that later steps read.
            EngineeredConstruct construct = CreateSupportingConstruct(input.SupportingMember, input, out _supportingDimensions);
            foreach (ISupportedMember supported in input.SupportedMembers)
            {
                construct.OverallConnectionLoads.AddRange(GetConnectionLoads(supported));
            }
            collection.Add(construct);
            return collection;
        }

        private static EngineeredConstruct CreateSupportingConstruct(ISupportingMember supporting, IInputDesignProblem input, out RingCreationArgs supportingDimensions)
        {
            // Linear supporting members are raised by the default offset; walls and posts reset
            // this Y to 0 below.
            Point2D offset = new Point2D(0.0f, DesignValueFactory.DefaultOffsetLinearMember);
            supportingDimensions = new RingCreationArgs(supporting.Depth, supporting.WidthSinglePly * supporting.Plies, DesignValueFactory.DefaultLengthLinearMember, SlopeRadians(supporting.Slope), offset);
            ConstructElement constructElement = new ConstructElement();
            EngineeredConstruct construct = CreateConstruct(constructElement);
            construct.Girder = true;
            construct.TimberGroup = ConnectionDesignEngineerdConnectionHelper.TimberGroup(supporting.MaterialType);

            // True for engineered wood products and timber; it gates the I-shape web data, the
            // Timber material flags, the nailer dimensions and the Fv value.
            bool TimberEwp = supporting.MaterialType.IsEwp() || supporting.MaterialType.IsTimber();

            switch (supporting.Type)
            {
                case SupportingMemberType.GirderOrBeam:
                    {
                        // I-shaped girders get web dimensions and the IJoist flag only when they
                        // are timber or EWP; otherwise their material type is left as created.
                        if (supporting.Category == SupportingMemberShape.IShape)
                        {
                            if (TimberEwp)
                            {
                                ISupportingIShapeMemberProperties IshapedProperties = (ISupportingIShapeMemberProperties)(input.SupportingMember.SupportingMemberProperties);
                                constructElement.WebThickness = IshapedProperties.WebThickness;
                                constructElement.WebDepth = supporting.Depth - 2 * IshapedProperties.FlangeDepth;
                                SetIShapeConstructProperties(construct, input);
                            }
                        }
                        else
                        {
                            if (TimberEwp)
                            {
                                construct.MaterialType = DataMaterialType.Timber;
                            }
                        }
                        construct.PlyQuantity = supporting.Plies;
                        break;
                    }
                case SupportingMemberType.CompressionStud:
                case SupportingMemberType.TensionStud:
                    {
                        construct.MaterialType = DataMaterialType.Timber;
                        bool compression = (supporting.Type == SupportingMemberType.CompressionStud);
                        construct.ConstructType = compression ? ConstructType.CompressionMember : ConstructType.TensionMember;
                        construct.PlyQuantity = supporting.Plies;
                        break;
                    }
                case SupportingMemberType.Wall:
                    {
                        construct.ConstructType = ConstructType.WallMember;
                        construct.ApplicationType = ApplicationType.Wall;
                        // A wall sits at Y 0, is the default wall height tall and as wide as the
                        // member depth. Its fixing depth leaves the total ply width at the top, so
                        // FixingHeight below equals that width.
                        supportingDimensions.Offset = new Point2D(supportingDimensions.Offset.X, 0.0f);
                        supportingDimensions.TotalHeight = DesignValueFactory.DefaultHeightWall;
                        supportingDimensions.FixingDepth = supportingDimensions.TotalHeight - supporting.WidthSinglePly * supporting.Plies;
                        supportingDimensions.BottomSlope = 0;
                        supportingDimensions.SlopedLength = DesignValueFactory.DefaultLengthWall;
                        supportingDimensions.TotalWidth = supporting.Depth;
                        if (TimberEwp)
                        {
                            construct.MaterialType = DataMaterialType.Timber;
                        }
                        else
                        {
                            construct.MaterialType = DataMaterialType.NonWood;
                        }
                        break;
                    }
                case SupportingMemberType.Nailer:
                    {
                        construct.ConstructType = ConstructType.Nailer;
                        // Nailers start as Oriented material attached on the back face; timber or
                        // EWP nailers also get the Timber flag.
                        construct.MaterialType = DataMaterialType.Oriented;
                        construct.ConnectionFace = LormeNix.Pieces.ConnectionFace.Back;
                        if (TimberEwp)
                        {
                            construct.MaterialType |= DataMaterialType.Timber;
                            // A timber or EWP nailer is the ply thickness deep above a default
                            // support height, so FixingHeight below works out to
                            // DefaultHeightNailerSupport; any other nailer gets fixing depth 0,
                            // making FixingHeight the full ring height.
                            supportingDimensions.FixingDepth = supporting.WidthSinglePly * supporting.Plies;
                            supportingDimensions.TotalHeight = DesignValueFactory.DefaultHeightNailerSupport + supporting.WidthSinglePly * supporting.Plies;
                            supportingDimensions.TotalWidth = supporting.Depth;
                            construct.MaterialDepth = supporting.WidthSinglePly * supporting.Plies;
                        }
                        else
                        {
                            supportingDimensions.FixingDepth = 0;
                        }
                        break;
                    }
                case SupportingMemberType.Post:
                    {
                        supportingDimensions.Offset = new Point2D(supportingDimensions.Offset.X, 0.0f);
                        construct.ConstructType = ConstructType.Undefined;
                        if (supporting.MaterialType.IsTimber())
                        {
                            construct.MaterialType = DataMaterialType.Timber;
                        }
                        float memberWidthSinglePly = supporting.WidthSinglePly * supporting.Plies;
                        float memberDepth = supporting.Depth;
                        Point2D offset2 = new Point2D(0, 0);
                        // Replaces the linear-member dimensions entirely: the default post height,
                        // the member depth as width, the total ply width as sloped length, slope 0
                        // and an offset at the origin.
                        supportingDimensions = new RingCreationArgs(DesignValueFactory.DefaultHeightPost, memberDepth, memberWidthSinglePly, 0.0f, offset2);
                        break;
                    }
            }

            UpdateConstructElementProperties(constructElement, supportingDimensions, supporting.WidthSinglePly, supporting.Depth, supporting.Slope);
            // These overwrite the thickness and member depth that UpdateConstructElementProperties
            // just set, using the ring dimensions; a member of plies (a girder, a stud) keeps its one-ply
            // width, as TotalThickness counts the plies (none for 0 plies).
            constructElement.Thickness = construct.PlyQuantity == 1 ? supportingDimensions.TotalWidth : supporting.WidthSinglePly;
            constructElement.Depth = supportingDimensions.TotalHeight;
            // FixingHeight is set only when the fixing depth differs from the height by more than
            // ToleranceDistance; otherwise it keeps its existing value, which the lower connection
            // point uses either way.
            if (System.Math.Abs(supportingDimensions.FixingDepth - supportingDimensions.TotalHeight) > DesignValueFactory.ToleranceDistance)
            {
                construct.FixingHeight = supportingDimensions.TotalHeight - supportingDimensions.FixingDepth;
            }
            construct.LowerConnectionPoint = new Point2D(DesignValueFactory.DefaultSpacing, construct.FixingHeight);
            construct.UpperConnectionPoint = new Point2D(DesignValueFactory.DefaultSpacing, supportingDimensions.TotalHeight);
            SetProfile(construct);

            if (TimberEwp)
            {
                // For other materials Fv keeps the construct's existing value.
                construct.Fv = GetFvFromMaterialType(input.SupportingMember.MaterialType);
            }
            return construct;
        }

        private static float GetFvFromMaterialType(SupportingMaterialType materialType)
        {
            float fv = 0.0f;
            // Only SPF, DF, SYP and LVL have values here; any other material gives 0.
            switch (materialType)
            {
                case SupportingMaterialType.SPF:
                    fv = 180;
                    break;
                case SupportingMaterialType.DF:
                    fv = 150;
                    break;
                case SupportingMaterialType.SYP:
                    fv = 135;
                    break;
                case SupportingMaterialType.LVL:
                    fv = 175;
                    break;
            }
            return fv;
        }

        private static float GetLdf(LoadDurationFactor ldf)
        {
            // Divides the enum's underlying integer by 100, so a member whose value is 115 gives
            // 1.15.
            return (int)ldf / 100.0f;
        }

        private static float RoundToWholeDegree(float angleInDegrees)
        {
            // Midpoints round away from zero: 2.5 becomes 3 and -2.5 becomes -3.
            return (float)System.Math.Round(angleInDegrees, MidpointRounding.AwayFromZero);
        }

        private static int TimberGroup(SupportingMaterialType materialType)
        {
            // Maps LVL to 1, SYP to 4, DF to 8 and every other material to 2; the overload below
            // applies the same mapping to supported materials.
            switch (materialType)
            {
                case SupportingMaterialType.LVL:
                    return 1;
                case SupportingMaterialType.SYP:
                    return 4;
                case SupportingMaterialType.DF:
                    return 8;
                default:
                    return 2;
            }
        }

        private static int TimberGroup(SupportedMaterialType materialType)
        {
            switch (materialType)
            {
                case SupportedMaterialType.LVL:
                    return 1;
                case SupportedMaterialType.SYP:
                    return 4;
                case SupportedMaterialType.DF:
                    return 8;
                default:
                    return 2;
            }
        }

        private static float SlopeRadians(float slopeDegrees)
        {
            // Converts degrees to radians, e.g. 90 gives about 1.5708.
            return ((float)System.Math.PI / 180.0f) * slopeDegrees;
        }

        #endregion Private Methods

        #region Private Members

        /// <summary>
        /// Holds the supporting ring dimensions from the latest CreateSupportingConstructCollection
        /// call; being static, it is shared by all calls.
        /// </summary>
        private static RingCreationArgs _supportingDimensions;

        #endregion Private Members
    }
}
