using System;
using System.Collections.Generic;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	/// <summary>
	/// Text property whose value is picked from the mappings of an enum; its options and value are
	/// held by an EnumMappingProvider, as in MultiValueEnumSubFilter.
	/// </summary>
	[Serializable]
	public sealed class ComboEnumProperty : TextProperty, IComboTextProperty
	{
		private EnumMappingProvider _provider = new EnumMappingProvider();

		public ComboEnumProperty(int? id = null) : base(id)
		{
		}

		public EnumMappingProvider Provider => _provider;

		public IEnumerable<string> Options => _provider.StringOptions;

		public bool AllowCustomInput => false;

		public override Type PropertyType => typeof(EnumMapping);

		protected override string ObjectValue
		{
			get { return _provider.StringValue; }
			set { _provider.StringValue = value; }
		}

		protected override void DoCopyFrom(IProperty p)
		{
			base.DoCopyFrom(p);
			_provider = ((ComboEnumProperty)p)._provider.Clone();
		}
	}
}
