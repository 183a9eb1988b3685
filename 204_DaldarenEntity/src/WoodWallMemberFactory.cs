/*
 * Creates IWoodWallMember objects, always backed by WoodWallMember. Each geometry overload
 * constructs a member under the given parent and returns it only when the matching Create overload
 * reports success, and returns null otherwise. The copy overloads build a new member under the
 * original's parent and copy its attributes. The fostered overload wraps a WoodWallMember in a
 * FosteredWoodWallMember with a foster parent and member type.
 */
namespace Daldaren.Entity
{
    using Daldaren.Defaults.Interfaces;
    using Daldaren.Geometry;
    using Daldaren.Member;
    using Daldaren.Shared.DisplayProperties;
    using Daldaren.ServiceInterfaces;

    public class WoodWallMemberFactory
    {
        public static IWoodWallMember NewIMemberInstance(IEntityContainer parent, LineEq refLine, LineEqArray startLines, LineEqArray endLines, Plane3DArray startPlanes, Plane3DArray endPlanes, WallMemberProperties props)
        {
            IWoodWallMember member = new WoodWallMember(parent);
            // A member whose Create call fails is dropped, so callers must handle a null result.
            if (member.Create(refLine, startLines, endLines, startPlanes, endPlanes, props))
                return member;
            return null;
        }

        public static IWoodWallMember NewIMemberInstance(IEntityContainer parent, LineEq refLine, LineEq startLineLeft, LineEq startLineRight, LineEq endLineLeft, LineEq endLineRight, WallMemberProperties props)
        {
            IWoodWallMember member = new WoodWallMember(parent);
            if (member.Create(refLine, startLineLeft, startLineRight, endLineLeft, endLineRight, props))
                return member;
            return null;
        }

        public static IWoodWallMember NewIMemberInstance(IEntityContainer parent, LineEq refLine, LineEq startLine, LineEq endLine, WallMemberProperties props)
        {
            IWoodWallMember member = new WoodWallMember(parent);
            if (member.Create(refLine, startLine, endLine, props))
                return member;
            return null;
        }


        public static IWoodWallMember NewIMemberInstance(IEntityContainer parent, LineSeg inputSeg, CommonWallProperties.WallReferenceLine inputReference, LineEq startLine, LineEq endLine, WallMemberProperties props)
        {
            IWoodWallMember member = new WoodWallMember(parent);
            if (member.Create(inputSeg, inputReference, startLine, endLine, props))
                return member;
            return null;
        }

        public static IWoodWallMember NewIMemberInstance(IEntityContainer parent, LineEq refLine, LineEq startLine, LineEq endLine, PolygonN planPoly, WallMemberProperties props)
        {
            IWoodWallMember member = new WoodWallMember(parent);
            if (member.Create(refLine, startLine, endLine, planPoly, props))
                return member;
            return null;
        }

        public static IWoodWallMember NewIMemberInstance(IWoodWallMember orig)
        {
            // The copy is attached to the original's Parent, not to a new container; everything
            // else comes from CopyAttributesFrom.
            WoodWallMember copy = new WoodWallMember(orig.Parent);

            copy.CopyAttributesFrom(orig);

            return copy as IWoodWallMember;
        }

        public static IWoodWallMember NewIMemberInstance(IFosteredWoodWallMember originalMember)
        {
            // The fostered member is copied through its IWoodWallMember side, so the result is a
            // plain WoodWallMember and not another fostered member.
            return NewIMemberInstance((IWoodWallMember)originalMember) as WoodWallMember;
        }

        
        public static IFosteredWoodWallMember NewIFosteredMemberInstance(IWoodWallMember originalMember, IEntityParent fosterParent, MemberType memberType)
        {
            // An original that is already a WoodWallMember is passed to the wrapper as the same
            // instance. Any other implementation is first copied into a new WoodWallMember.
            WoodWallMember woodWallMember = originalMember as WoodWallMember;
            if(woodWallMember == null)
                woodWallMember = NewIMemberInstance(originalMember) as WoodWallMember;

            FosteredWoodWallMember retVal = new FosteredWoodWallMember(woodWallMember, fosterParent, memberType);
           
            return retVal;
        }
    }
}
