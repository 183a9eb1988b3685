/*
 * Untyped root of every formula node. It declares what each node must supply: cloning,
 * computation, result type, argument list, formula text and string conversion. It defines equality
 * on text, so two instructions are equal when their FormulaString and XamlString match, whatever
 * their concrete types.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
	[Serializable]
	[PersistentlySerializable]
	public abstract class Instruction : ICloneable
	{
		#region Initialization

		protected Instruction()
		{
		}

		protected Instruction(Instruction source)
		{
			// Every copy constructor chains here, so cloning from a null source fails with
			// ArgumentNullException.
			if (source == null)
				throw new ArgumentNullException("source");
		}

		#endregion

		#region Methods

		public bool IsSame(Instruction instruction)
		{
			return this.FormulaString.Equals(instruction.FormulaString)
				&& string.Equals(this.XamlString, instruction.XamlString);
		}

		#endregion

		#region Instruction Members

		public abstract object Clone();

		public abstract Result CalculateResult(IEnumerable<IDynamicPropertyCalculator> calculators);

		public abstract Type ResultType { get; }

		public abstract DataType ResultDataType { get; }

		public abstract Instruction[] GetArguments();

		public abstract string FormulaString { get; }

		public abstract Instruction<StringResult> ToStringInstruction();

		#endregion

		#region Additional Properties

		public string XamlString { get; set; }

		#endregion

		#region System.Object Overrides

		public override bool Equals(object obj)
		{
			var right = obj as Instruction;
			if (right == null)
				return false;

			if (ReferenceEquals(this, obj))
				return true;
			
			return this.IsSame(right);
		}
		/// <summary>
		/// Hashing only FormulaString stays consistent with Equals, because equal instructions
		/// always share FormulaString; instructions that differ only in XamlString share a hash.
		/// </summary>
		public override int GetHashCode()
		{
			//ReSharper disable NonReadonlyFieldInGetHashCode
			return FormulaString.GetHashCode();
		}

        #endregion
	}
}
