/*
 * A wood wall member that keeps its original parent component and member type, with one call that
 * sets the foster parent as that original parent.
 */
using Daldaren.Geometry;
using Daldaren.Member;

using Daldaren.Materials;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
	public interface IFosteredWoodWallMember : IWoodWallMember, IPanelElevationHoleMember
	{
		IWoodWallComponent OriginalParentComponent {get;}
		Daldaren.Member.MemberType OriginalMemberType { get; }
		void SetFosterParentAsOriginalParentComponent();
		bool OriginalParentWasAutoCreated{get;}
    }
}
