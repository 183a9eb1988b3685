/*
 * Describes a bottom plate packer member as a read-only entity that also appears in wall cut lists
 * and reports as a loose member. It exposes elevation and local plan polygons, member type, packer
 * material, attachment, orientation, offset into the wall, display properties and regions.
 */
using Daldaren.Geometry;
using Daldaren.Member;
using Daldaren.ServiceInterfaces;
using Daldaren.Materials;

using Daldaren.Shared.DisplayProperties;
using Daldaren.Woodwall.Utilities;
using LormeNix.DisplayProperties;
namespace Daldaren.Entity
{
	public interface IBottomPlatePackerMember : IEntity,IDisplayInWallCutList, ILooseMemberReporting
    {
		PolygonN  ElevationViewPolygon{get;}
		PolygonN LocalPlanPolygon {get;}

		MemberType MemberType { get; }
		Daldaren.Materials.IBottomPlatePackerMaterial Material {get;}

		Attachment Attachment { get;}
		BottomPlatePackerOrientation Orientation {get;}
		float OffsetIntoWall {get;}

		DisplayPropertiesBase MemberDisplayProperties { get; }
		
		Region2DCollection Regions { get; }
	}
}
