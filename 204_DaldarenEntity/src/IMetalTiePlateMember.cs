/*
 * Describes a metal tie plate as an entity that appears in wall cut lists, reports as a loose
 * member and can be attached. It exposes plate, elevation and plan polygons, material, member
 * type, parent wall and a settable parent member.
 */
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Materials;

using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
	public interface IMetalTiePlateMember : IEntity, IDisplayInWallCutList, ILooseMemberReporting, IManagementAttachable
    {
		PolygonN PlatePolygon{get;}
		PolygonN ElevationViewPolygon{get;}
		PolygonN LocalPlanPolygon {get;}

		IMaterial PlateMaterial{get;}

		Daldaren.Member.MemberType MemberType { get; }
		IWall ParentWall {get;}
		IWoodWallMember ParentMember {get;set;}

		MetalTiePlateProperties Properties { get;}
		DisplayPropertiesBase MemberDisplayProperties { get; }
	}
}
