/*
 * Creates members for callers outside the internal CMember type. Three NewInstance overloads pass
 * their arguments unchanged to the matching CMember constructor and return the result as IMember,
 * and NewSimpleInstance builds the nested SimpleMember from points, faces and a depth vector and
 * returns it as ISimpleMember. The optional shapeGrowth parameters default to
 * ShapeGrowth.FromBack.
 */
namespace Daldaren.Member
{
    using System.Collections;

    using Daldaren.Geometry;
	using Daldaren.Interfaces;
	using Daldaren.Materials;

    public class MemberFactory
    {
        public static IMember NewInstance(Point3D startPoint, Point3D endPoint, float materialWidth, float materialHeight, Point3D originAxis, Point3D xAxis, Point3D zAxis, InPlaneRefAxis verticalGrowth, OoPlaneRefAxis horizontalGrowth, int numberOfPly, ShapeGrowth shapeGrowth = ShapeGrowth.FromBack)
        {
            return new CMember(startPoint, endPoint, materialWidth, materialHeight, originAxis, xAxis, zAxis, verticalGrowth, horizontalGrowth, numberOfPly, shapeGrowth);
        }

        public static IMember NewInstance(Point3DArray thePoints, ArrayList theFaces, float depth, Point3D originAxis, Point3D xAxis, Point3D zAxis, int numberOfPly)
        {
            return new CMember(thePoints, theFaces, depth, originAxis, xAxis, zAxis, numberOfPly);
        }

        public static IMember NewInstance(Point3D startPoint, Point3D endPoint, Point3D originAxis, Point3D xAxis, Point3D zAxis, InPlaneRefAxis verticalGrowth, OoPlaneRefAxis horizontalGrowth, IMaterial material, bool bOnEdge, int numberOfPly, ShapeGrowth shapeGrowth = ShapeGrowth.FromBack)
        {
            return new CMember(startPoint, endPoint, originAxis, xAxis, zAxis, verticalGrowth, horizontalGrowth, material, bOnEdge, numberOfPly, shapeGrowth);
        }

		/// <summary>
		/// SimpleMember is nested in CMember, so this is how outside code gets one, typed only as
		/// ISimpleMember.
		/// </summary>
		public static ISimpleMember NewSimpleInstance(Point3DArray thePoints, ArrayList theFaces, Point3D depthVector)
		{
			return new CMember.SimpleMember(thePoints, theFaces, depthVector);
		}
	}
}
