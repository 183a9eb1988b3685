using System.Collections;
using System.Diagnostics.CodeAnalysis;

using Daldaren.Commonwall.Utilities;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using LormeNix.Settings;
using Daldaren.Member;

using Daldaren.ServiceInterfaces;

namespace Daldaren.Commonwall.Utilities
{
    /// <summary>
    /// A set of utility functions used by the CommonWall library.
    /// </summary>
    public static partial class CommonWallUtilities
    {
        /// <summary>
        /// Clears the display name cache once, before any member of this class is first used.
        /// </summary>
        static CommonWallUtilities()
        {
            WallMemberTypeUtilities.ResetMemberTypeDisplayNameCache();
        }

        /// <summary>
        /// Find the reduction needed for a specific member type
        /// </summary>
        public static float MemberLengthReduction(IPropertiesContainer<ICommonJobSettings> propertiesAccessor, MemberType type, bool isVertical)
        {
            // With no settings available, every member type gets no reduction.
            if (propertiesAccessor == null)
                return 0.0f;

			LengthRoundingSettings roundingSettings = propertiesAccessor.CreatePropertiesType<DisplayLengthRoundingSettings>().Props;

			float withReduction = 0.0f;
			// Member types not listed here, including any new ones, fall through to a reduction of
			// zero.
			switch (type)
			{
                case MemberType.TopPlate:
                    withReduction = roundingSettings.TopPlateMemberLengthReduction;
					break;
                case MemberType.VTplate:
					withReduction = roundingSettings.VeryTopPlateMemberLengthReduction;
					break;
                case MemberType.BottomPlate:
					withReduction = roundingSettings.BottomPlateMemberLengthReduction;
					break;
				case MemberType.VBplate:
					withReduction = roundingSettings.VeryBottomPlateMemberLengthReduction;
					break;
				case MemberType.Stud:
					withReduction = roundingSettings.StudMemberLengthReduction;
					break;
                case MemberType.Trim:
					withReduction = roundingSettings.TrimStudMemberLengthReduction;
					break;
				// Flattened kings share the critical stud reduction with ordinary kings.
				case MemberType.King:
                case MemberType.King_Flattened:
					withReduction = roundingSettings.CriticalStudMemberLengthReduction;
					break;
				// Both vertical and horizontal jacks use the top jack reduction, and only bottom
				// jacks differ.
				case MemberType.VJack:
				case MemberType.HJack:
					withReduction = roundingSettings.TopJackMemberLengthReduction;
					break;
				case MemberType.BJack:
					withReduction = roundingSettings.BottomJackMemberLengthReduction;
					break;
				// Headers of every kind and L braces all use the lintel reduction.
				case MemberType.Header:
                case MemberType.Header_Built_Up:
				case MemberType.LBrace:
				case MemberType.Header_Sloped:
					withReduction = roundingSettings.LintelMemberLengthReduction;
					break;
                case MemberType.Filler_Bottom_Nailer:
                    withReduction = roundingSettings.FillerBottomNailerMemberLengthReduction;
                    break;
				case MemberType.Sill:
					withReduction = roundingSettings.SillMemberLengthReduction;
					break;
				// Flattened blocks are trimmed like nogs.
				case MemberType.Nog:
				case MemberType.Block_Flattened:
					withReduction = roundingSettings.NogMemberLengthReduction;
					break;
			}
			return withReduction;
		}

        /// <summary>
        /// Get the Points needed for a "Plan/Reflected Plan" bottom element, where the order is counter-clockwise;
        /// return a list of UNIQUE points
        /// </summary>
        /// <param name="points3D"></param>
        /// <returns>a list of FPoint, with NO duplicates</returns>
        public static ArrayList GetPlanViewPoints(Point3DArray points3D)
        {
            ArrayList ptList = new ArrayList();
            FPoint ptNewFPOint;
            bool bDuplicate;

            // if we did not find the point, add it, if we found the point do not add it
            foreach (Point3D pt3D in points3D)
            {
                // Z is dropped, so points stacked vertically collapse to one plan point.
                ptNewFPOint = new FPoint(pt3D.X, pt3D.Y);
                // Despite its name, this flag is true when the point is new and should be added.
                bDuplicate = true;
                foreach (FPoint ptInList in ptList)
                {
                    // Points within tolerance count as the same, and the first one seen is kept,
                    // so input order sets both which point survives and the output order. The scan
                    // is quadratic in the point count.
                    if (ptNewFPOint.Equal(ptInList, Units.ToleranceDistance))
                    {
                        bDuplicate = false;
                        break;
                    }
                }
                if (bDuplicate)
                {
                    ptList.Add(ptNewFPOint);
                }
            }
            return ptList;
        }

        /// <summary>
        /// Creates a connection between two IStructurals (with purchase logic).
        /// </summary>
        /// <param name="s1">First entity</param>
        /// <param name="s2">Second entity</param>
        /// <returns></returns>
        public static ConnectionObject CreateConnection(IStructural s1, IStructural s2, IJob job, bool makeSureBothEntitiesExistInJob)
        {
            ConnectionObject connectionObject = null;
            if (s1 != null && s2 != null && job != null)
            {
                // When the check is requested, both entities must already be in the job; otherwise
                // the connection is built regardless.
                if ((s1.ContainedInJob && s2.ContainedInJob) || !makeSureBothEntitiesExistInJob)
                {
                    // This may create or update a connection in the job's connection manager, so
                    // calling a "connected" query has this side effect.
                    connectionObject = job.ConnectionManager.LocallyUpdateConnectionObject(s1, s2);
                }
            }
            return connectionObject;
        }
        
        /// <summary>
        /// Returns whether two entities are connected by a specific ContactGeometry
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <param name="checkChildStructurals"></param>
        /// <param name="job"></param>
        /// <param name="currentContact"></param>
        /// <returns></returns>
        public static bool EntitiesConnectedWithSameContact(IStructural s1, IStructural s2, bool checkChildStructurals, IJob job, ContactGeometry currentContact)
        {
            ConnectionObject connection;
            // Short-circuit keeps connection from being read when no connection was found; a
            // child-level connection compares its own geometry.
            if (EntitiesConnected(s1, s2, checkChildStructurals, out connection, job) && connection.Geometry == currentContact)
                return true;
            return false;

        }
        /// <summary>
        /// Returns whether two entities are connected by any contact type.
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <param name="checkChildStructurals"></param>
        /// <param name="connObj"></param>
        /// <param name="job"></param>
        /// <returns></returns>
        public static bool EntitiesConnected(IStructural s1, IStructural s2, bool checkChildStructurals, out ConnectionObject connObj, IJob job)
        {
            bool bConnected = false;
            // Membership in the job is always required here, so entities outside the job read as
            // unconnected unless a child check finds a link.
            connObj = CreateConnection(s1, s2, job, true);
            if (connObj != null)
            {
                bConnected = true;
            }
            else
            {
                if (checkChildStructurals)
                {
                    // Child structurals are only searched when both entities are containers.
                    if (s1 is IEntityContainer && s2 is IEntityContainer)
                    {
                        bConnected = EntitiesConnectedByChildStructural(s1, s2, out connObj, job);
                    }
                }
            }
            return bConnected;
        }

        /// <summary>
        /// Converts the order of connectedStructurals in a connection object if it needs to be changed
        /// </summary>
        /// <param name="connObj"></param>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public static ConnectionObject ConvertConnection(ConnectionObject connObj, IStructural s1, IStructural s2)
        {
            IStructural supported, supporter;
            // The supported role follows reference identity with s1; if connObj.Supported is
            // neither entity, s2 becomes the supported one.
            if (connObj.Supported == s1)
            {
                supported = s1;
                supporter = s2;
            }
            else
            {
                supported = s2;
                supporter = s1;
            }
            Point3D[] pts = new Point3D[0];

            // Copies the world intersection points into a new typed array, so the new connection
            // does not share the source collection.
            pts = (Point3D[])new ArrayList(connObj.WorldIntersectionObject()).ToArray(typeof(Point3D));
            return new ConnectionObject(
                supported,
                supporter,
                pts,
                connObj.Status,
                connObj.TreatAsBearing,
                connObj.SupporterSurface,
				connObj.SupportedSurface,
                connObj.Geometry);
        }

        /// <summary>
        /// Gets the depth of a material, returning a specific value if the depth is 0.
        /// </summary>
        /// <param name="material"></param>
        /// <returns></returns>
        public static float GetMaterialDepth(this IMaterial material)
        {
            // Unlike the width, the depth falls back to thickness whether or not the material is
            // rotated.
            return SwitchMeasurementForThickness(material, material.ActualDepth);
        }

        /// <summary>
        /// In a special case we must use the thickness of the material instead of the size.
        /// When we rotate a material the (depth, width) become the (thickness, size).
        /// When we rotate only Z errors appear because the default created material is "depth rotated with penny head and thickness is 0"
        /// </summary>
        private static float SwitchMeasurementForThickness(IMaterial material, float measurement)
        {
            // Only a near-zero measurement is replaced. The replacement is clamped to at least the
            // tolerance, so a zero thickness never yields zero depth. Other material kinds keep
            // their near-zero value.
            if (measurement < Units.ToleranceDistance)
            {
                if (material is ISheetMaterial)
                {
                    measurement = System.Math.Max(Units.ToleranceDistance, (material as ISheetMaterial).Thickness);
                }

                else if (material is IUserDefinedFlatMaterial)
                {
                    measurement = System.Math.Max(Units.ToleranceDistance, (material as IUserDefinedFlatMaterial).Thickness);
                }
            }
            return measurement;
        }

        /// <summary>
        /// Gets the Width of a material.
        /// </summary>
        public static float GetMaterialWidth(this IMaterial material)
        {
            // The thickness fallback applies only when rotated, because an unrotated width is
            // never swapped with thickness.
            return material.IsRotated ? SwitchMeasurementForThickness(material, material.ActualWidth) : material.ActualWidth;
        }

        /// <summary>
        /// Swaps the Justification.
        /// </summary>
        public static ComponentJustification SwapJustification(this ComponentJustification oldJustification)
        {
            switch (oldJustification)
            {
                case ComponentJustification.Inner:
                    return ComponentJustification.Outer;
                case ComponentJustification.Outer:
                    return ComponentJustification.Inner;
                default:
                    //We should never hit any of these, but unless input is messed up, we should always return the exact same.
                    return oldJustification;
            }
        }

        /// <summary>
        /// You should use WallMemberTypeUtilities.IsSubassemblyMemberType instead of this
        /// </summary>
        public static bool IsSubassemblyMemberType(MemberType t, bool onInput)
        {
            return WallMemberTypeUtilities.IsSubassemblyMemberType(t, onInput);
        }

        /// <summary>
        /// You should use WallMemberTypeUtilities.IsStandardWoodWallMemberType instead of this
        /// </summary>
        public static bool IsStandardWoodWallMemberType(MemberType t, bool onInput)
        {
            return WallMemberTypeUtilities.IsStandardWoodWallMemberType(t, onInput);
        }

        /// <summary>
        /// You should use WallMemberTypeUtilities.IsSpecialWoodWallMemberType instead of this
        /// </summary>
        public static bool IsSpecialWoodWallMemberType(MemberType t)
        {
            return WallMemberTypeUtilities.IsSpecialWoodWallMemberType(t);
        }

        /// <summary>
        /// You should use WallMemberTypeUtilities.IsSubassemblyMemberGroupType instead of this
        /// </summary>
        public static bool IsSubassemblyMemberGroupType(MemberType t)
        {
            return WallMemberTypeUtilities.IsSubassemblyMemberGroupType(t);
        }

        /// <summary>
        /// You should use WallMemberTypeUtilities.IsWoodWallMemberType instead of this
        /// </summary>
        public static bool IsWoodWallMemberType(MemberType t)
        {
            return WallMemberTypeUtilities.IsWoodWallMemberType(t);
        }

        /// <summary>
        /// You should use WallMemberTypeUtilities.MemberTypeDisplayName instead of this
        /// </summary>
        public static string MemberTypeDisplayName(MemberType memberType)
        {
            return WallMemberTypeUtilities.MemberTypeDisplayName(memberType);
        }

        /// <summary>
        /// You should use WallMemberTypeUtilities.MemberTypeDisplayNameUnique instead of this
        /// </summary>
        public static string MemberTypeDisplayNameUnique(MemberType memberType)
        {
            return WallMemberTypeUtilities.MemberTypeDisplayNameUnique(memberType);
        }

        /// <summary>
        /// You should use WallMemberTypeUtilities.ResetMemberTypeDisplayNameCache instead of this
        /// </summary>
        public static void ResetMemberTypeDisplayNameCache()
        {
            WallMemberTypeUtilities.ResetMemberTypeDisplayNameCache();
        }
    }
}
