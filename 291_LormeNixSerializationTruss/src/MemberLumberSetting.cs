/*
 * Groups a MaterialSetting with an optional orientation and an optional member entity type. The
 * constructor copies its three arguments into the properties, and the parameterless constructor
 * leaves them null.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class MemberLumberSetting
	{
		public MaterialSetting MaterialSetting
		{
			get;
			set;
		}

		public System.Nullable<OrientationOptionsEnum> Orientation
		{
			get;
			set;
		}

		public System.Nullable<EntityTypeMember> EntityTypeMember
		{
			get;
			set;
		}

		public MemberLumberSetting()
		{
		}

		public MemberLumberSetting(MaterialSetting materialSetting, System.Nullable<OrientationOptionsEnum> orientation, System.Nullable<EntityTypeMember> entityTypeMember)
		{
			this.MaterialSetting = materialSetting;
			this.Orientation = orientation;
			this.EntityTypeMember = entityTypeMember;
		}
	}
}
