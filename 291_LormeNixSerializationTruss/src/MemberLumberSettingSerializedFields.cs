/*
 * Shares EntityTypeMember and Orientation with MemberLumberSetting. In place of a MaterialSetting
 * object it holds two optional Guid identifiers, ConsiderListID and DefaultMaterialID, plus a
 * FixityToken.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class MemberLumberSettingSerializedFields
	{
		public System.Nullable<EntityTypeMember> EntityTypeMember
		{
			get;
			set;
		}

		public System.Nullable<OrientationOptionsEnum> Orientation
		{
			get;
			set;
		}

		public System.Nullable<System.Guid> ConsiderListID
		{
			get;
			set;
		}

		public System.Nullable<System.Guid> DefaultMaterialID
		{
			get;
			set;
		}

		public FixityToken FixityToken
		{
			get;
			set;
		}

		public MemberLumberSettingSerializedFields()
		{
		}

		/// <summary>
		/// The parameter order differs from MemberLumberSetting's constructor: here entity type
		/// comes before orientation, so check the order when switching between the two.
		/// </summary>
		public MemberLumberSettingSerializedFields(System.Nullable<EntityTypeMember> entityTypeMember, System.Nullable<OrientationOptionsEnum> orientation, System.Nullable<System.Guid> considerListID, System.Nullable<System.Guid> defaultMaterialID, FixityToken fixityToken)
		{
			this.EntityTypeMember = entityTypeMember;
			this.Orientation = orientation;
			this.ConsiderListID = considerListID;
			this.DefaultMaterialID = defaultMaterialID;
			this.FixityToken = fixityToken;
		}
	}
}
