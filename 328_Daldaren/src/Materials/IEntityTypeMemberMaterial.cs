using System;

namespace Daldaren.Materials
{
	/// <summary>
	/// Holds information pertinent to the entity type.
	/// </summary>
	public interface IEntityTypeMemberMaterial : IEquatable<Daldaren.Materials.IEntityTypeMemberMaterial>
	{
		/// <summary>
		/// The entity type member that this material selection applies to.
		/// </summary>
		LormeNix.EntityTypes.EntityTypeMember EntityMember{  get;   }		
		
		/// <summary>
		/// The current selected membermaterial from the user.
		/// </summary>
		MaterialSelectionBase MemberMaterial{  get;	  }

		/// <summary>
		/// Basic information for the analysis of this entity type.
		/// </summary>
		MaterialAnalysisInfo AnalysisInfo{  get;	 }
	}
}
