/*
 * Pairs a contact length with a minimum side nailing capacity; both are optional floats, and the
 * parameterless constructor leaves both null.
 */
namespace LormeNix.Serialization.Truss
{
	public sealed class MinimumSideNailingValue
	{
		public MinimumSideNailingValue()
		{
		}

		public MinimumSideNailingValue(System.Nullable<float> contactLength, System.Nullable<float> minimumSideNailingCapacity)
		{
			this.ContactLength = contactLength;
			this.MinimumSideNailingCapacity = minimumSideNailingCapacity;
		}

		public System.Nullable<float> ContactLength
		{
			get;
			set;
		}

		public System.Nullable<float> MinimumSideNailingCapacity
		{
			get;
			set;
		}
	}
}
