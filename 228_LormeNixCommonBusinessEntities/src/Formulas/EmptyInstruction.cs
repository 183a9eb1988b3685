/*
 * Formula node for an empty formula: it takes no arguments, prints as an empty string and computes
 * an empty StringResult.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
	[Serializable]
	[PersistentlySerializable]
	public class EmptyInstruction : Instruction<StringResult>
	{
		#region Initialization

		public EmptyInstruction()
		{
		}

		private EmptyInstruction(EmptyInstruction source)
			: base(source)
		{
		}

		#endregion

		#region Instruction Members

		public override object Clone()
		{
			return new EmptyInstruction(this);
		}

		public override Instruction[] GetArguments()
		{
			return new Instruction[0];
		}

		public override string FormulaString
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// No calculator is consulted, so the value never depends on any property.
		/// </summary>
		public override StringResult Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
		{
			return new StringResult(string.Empty);
		}

		#endregion
	}
}
