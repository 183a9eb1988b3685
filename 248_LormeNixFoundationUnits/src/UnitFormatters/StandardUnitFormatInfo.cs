/*
 * Keeps the list positions of the value and symbol arguments of a standard format string, with -1
 * meaning absent. These positions make ValueArgument, SymbolArgument and GetArgumentIndex direct
 * lookups. Initialize resets them before parsing, and AddArgument records each new argument's
 * position right after the base class appends it.
 */
namespace LormeNix.Foundation.Units.UnitFormatters
{
	public sealed class StandardUnitFormatInfo : FormatStringInfo<StandardUnitFormatArgument>
	{
		#region Fields
		private int _valueArgumentIdx;
		private int _symbolArgumentIdx;
		#endregion

		#region Constructors
		public StandardUnitFormatInfo()
		{
			_valueArgumentIdx = -1;
			_symbolArgumentIdx = -1;
		}

		/// <summary>
		/// The copy keeps the same positions, which stay valid because the base copy clones
		/// components in the same order; the extra capacity leaves room for one appended component.
		/// </summary>
		private StandardUnitFormatInfo(StandardUnitFormatInfo original) :
			base(original, 1)
		{
			_valueArgumentIdx = original._valueArgumentIdx;
			_symbolArgumentIdx = original._symbolArgumentIdx;
		}
		#endregion

		#region Properties
		public StandardUnitFormatArgument ValueArgument
		{
			get
			{
				return _valueArgumentIdx >= 0 ? (StandardUnitFormatArgument)this.Components[_valueArgumentIdx] : null;
			}
		}

		public StandardUnitFormatArgument SymbolArgument
		{
			get
			{
				return _symbolArgumentIdx >= 0 ? (StandardUnitFormatArgument)this.Components[_symbolArgumentIdx] : null;
			}
		}
		#endregion

		#region Methods
		public override IFormatStringInfo Clone()
		{
			return new StandardUnitFormatInfo(this);
		}

		public override void Initialize(string formatString)
		{
			_valueArgumentIdx = -1;
			_symbolArgumentIdx = -1;

			base.Initialize(formatString);
		}

		internal void AppendArgument(StandardUnitFormatArgument argument)
		{
			this.AddArgument(argument);
		}

		internal void AddLiteral(FormatStringLiteral literal)
		{
			this.Components.Add(literal);
		}

		protected override bool AddArgument(StandardUnitFormatArgument argument)
		{
			if (base.AddArgument(argument))
			{
				switch (argument.Number)
				{
					// The base class appends at the end, so Count - 1 is the new argument's
					// position; a duplicate returns false earlier and leaves the index as it is.
					case 0: _valueArgumentIdx = Components.Count - 1; break;
					case 1: _symbolArgumentIdx = Components.Count - 1; break;
				}
				return true;
			}

			return false;
		}

		protected override int GetArgumentIndex(int argumentNumber)
		{
			switch (argumentNumber)
			{
				case 0: return _valueArgumentIdx;
				case 1: return _symbolArgumentIdx;
				default: return -1;
			}
		}
		#endregion
	}
}
