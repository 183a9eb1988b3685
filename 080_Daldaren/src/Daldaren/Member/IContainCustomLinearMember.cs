using Daldaren.Serialization;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Member
{
	/// <summary>
	/// Interface from which containers of a ICustomLinearMember (i.e. usually derived from ILinearMember).
	/// May or not be derived from ILinearMember.
	/// </summary>
	public interface IContainCustomLinearMember : IEntityParent
	{
		/// <summary>
		/// This is the member type of the container itself.
		/// </summary>
		MemberType ParentType
		{
			get;
		} // ParentType
	} // IContainCustomLinearMember
} // namespace Daldaren.Member
