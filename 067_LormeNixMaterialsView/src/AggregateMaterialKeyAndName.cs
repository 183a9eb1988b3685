using LormeNix.Materials.Common;

namespace LormeNix.Materials.View
{
	/// <summary>
	/// AggregateMaterialKeyAndName class contains the key of the part and it's
	/// name, which may contain the alias and the actual name.
	/// </summary>
	public class AggregateMaterialKeyAndName
	{
		//
		// MaterialKey of the material.
		//
		private readonly MaterialKey _key;

		//
		// The original name of the material.
		//
		private readonly string _originalName;

		//
		// The Alias of the material.
		//
		private readonly string _alias;

		public AggregateMaterialKeyAndName(MaterialKey key, string originalName, string alias)
		{
			_key = key;
			_originalName = originalName;
			_alias = alias;
		}

		public MaterialKey Key
		{
			get { return _key; }
		}

		public string OriginalName
		{
			get { return _originalName; }
		}

		public string Alias
		{
			get { return _alias; }
		}

		public string Name
		{
			get
			{
				// A blank or whitespace alias falls back to the original name, which is shown in
				// the dialog list.
				if (!string.IsNullOrWhiteSpace(Alias))
				{
					return Alias;
				}

				return OriginalName;
			}
		}
	}
}
