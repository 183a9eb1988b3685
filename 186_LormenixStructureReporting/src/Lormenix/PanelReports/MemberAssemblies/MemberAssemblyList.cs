using Daldaren.Entity;

namespace Lormenix.PanelReports.MemberAssemblies
{
	/// <summary>
	///  A list of MemberAssembly objects. Members can be part of only one MemberAssembly.
	/// </summary>
	public class MemberAssemblyList : System.Collections.Generic.List<MemberAssembly>
	{
		/// <summary>
		/// Copies the given assemblies into this list.
		/// </summary>
		public MemberAssemblyList(System.Collections.Generic.List<MemberAssembly> mbrAssemblies)
			: base(mbrAssemblies)
		{
		}

		public MemberAssemblyList()
			: base()
		{
		}

		/// <summary>
		/// Find MemberAssembly containing this member
		/// </summary>
		/// <param name="member"></param>
		/// <returns></returns>
		public MemberAssembly GetAssembly(IWoodWallMember member)
		{
			// Linear search returning the first hit; with a member in two assemblies, the earlier
			// one wins.
			foreach (MemberAssembly mbrAssembly in this)
			{
				if (mbrAssembly.Contains(member))
				{
					return mbrAssembly;
				}
			}

			// Null means the member is in no assembly.
			return null;
		}

		public bool Contains(IWoodWallMember member)
		{
			return GetAssembly(member) != null;
		}
	}
}
