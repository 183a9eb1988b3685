using System;

namespace LormeNix.TransferCenter.SharedTypes.MetaData
{
	/// <summary>
	/// Editable on/off property (a check box, or a radio button inside a RadioButtonGroup).
	/// </summary>
	[Serializable]
	public sealed class BooleanProperty : ModifiableProperty
	{
		private bool _value;

		public BooleanProperty(int? id = null) : base(id)
		{
		}

		public bool Value
		{
			get { return _value; }
			set { Set(ref _value, value); }
		}

		protected override void DoCopyFrom(IProperty p)
		{
			base.DoCopyFrom(p);
			Value = ((BooleanProperty)p).Value;
		}
	}
}
