using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xaml;
using LormeNix.Common.Resources;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Foundation.Utilities.Exceptions;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Common.BusinessEntities.Formulas
{
	/// <summary>
	/// Looks up a named property through the supplied calculators and returns the first non-null
	/// value, carrying along errors from its own argument instructions. The stored id is what the
	/// calculators are asked for; the name is used only for display and error text.
	/// </summary>
	[Serializable]
	[PersistentlySerializable]
	internal sealed class DynamicValueInstruction<T> : Instruction<T>, IDynamicPropertyInstruction
		where T : Result, new()
	{
		#region Fields

		private Guid _propertyId;
		private string _propertyName;
		private Instruction[] _arguments;

		// This field is only used during deserialization.
		// IDynamicPropertyInstruction has be changed from a DynamicValue<T> field to Guid and string fields.
		private DynamicValue<T> _dynamicValue;

		#endregion

		#region Constructors

		public DynamicValueInstruction(Guid propertyId, string propertyName, IEnumerable<Instruction> arguments)
		{
			// The name appears in FormulaString and in error messages, so a blank name is rejected
			// up front.
			if (string.IsNullOrWhiteSpace(propertyName))
				throw new ArgumentNullOrWhiteSpaceException("propertyName");

			_propertyId = propertyId;
			_propertyName = propertyName;

			// An empty argument list is stored as null, so callers must treat null and empty
			// alike, as GetArguments and FormulaString do.
			if (arguments != null && arguments.Any())
				_arguments = arguments.ToArray();
		}

		private DynamicValueInstruction(DynamicValueInstruction<T> source)
			: base(source)
		{
			_propertyId = source._propertyId;
			_propertyName = source._propertyName;
			// Each argument instruction is cloned, as the other instructions do, so the copy
			// shares no argument with the source.
			_arguments = (source._arguments != null) ? source._arguments.Select(argument => (Instruction)argument.Clone()).ToArray() : null;
		}

		#endregion

		#region Methods

		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			// Note: This conversion code occurs each time the project is loaded from disk.

			if (_dynamicValue != null)
			{
				// Converts the older stored form into the id and name fields, then clears it so
				// the older field is not written again.
				var descriptor = _dynamicValue.ToDescriptor();
				_propertyId = descriptor.Id;
				_propertyName = descriptor.Name;
				_dynamicValue = null;
			}
		}

		#endregion

		#region Instruction Members

		public override object Clone()
		{
			return new DynamicValueInstruction<T>(this);
		}

		public override T Compute(IEnumerable<IDynamicPropertyCalculator> calculators)
		{
			// Compute results of all prerequisite instructions.
			var argumentResults = CalculateArgumentResults(calculators).ToArray();

			// Assemble a list of errors from prerequisite instruction results.
			var errors = argumentResults.SelectMany(result => result.Errors);

			// Any exception from a calculator, including the wrong-type case below, becomes an
			// error entry on a default T instead of escaping the formula.
			try
			{
				// An install may not have an instruction set associated with it.
				foreach (var calculator in calculators.RemoveNulls())
				{
					// Compute the value of this instruction.
					var result = calculator.CalculateValue(_propertyId, argumentResults);

					// A null result means this calculator does not know the property, so the next
					// calculator is tried; the first non-null result wins.
					if (result != null)
					{
						// This can occur if a user has a newer software version than
						// the formula instruction was written for.
						if (!(result is T))
							throw new Exception(Resource.FormulaInstructionError_PropertyValueIncorrectType);

						// Return the computed value of this instruction + prerequisite errors.
						return (T)result.SetErrors(errors);
					}
				}
			}
			catch (Exception exception)
			{
				// An exception was thrown while computing the value of this instruction.

				var errorSummary = string.Format(Resource.FormulaInstructionError_PropertyCalculationError, _propertyName);
				// The summary names the property and the details carry the exception message.
				errors = AppendError(errors, errorSummary, exception.Message);

				return CreateResultWithErrors(errors);
			}

			// Reached only when every calculator returned null or the list held none, so the
			// result is a default T with an "unavailable" error.
			errors = AppendError(errors, string.Format(Resource.FormulaInstructionError_PropertyValueUnavailable, _propertyName));
			return CreateResultWithErrors(errors);
		}

		public override Instruction[] GetArguments()
		{
			// Returns a copy so callers cannot change the stored arguments, and an empty array
			// when there are none.
			return (_arguments != null) ? (Instruction[])_arguments.Clone() : new Instruction[0];
		}

		public override string FormulaString
		{
			get
			{
				var instructions = _arguments ?? Enumerable.Empty<Instruction>();
				var hasArgument = instructions.Any();

				var arguments = string.Join(", ", instructions.Select(argument => argument.FormulaString));
				// Produces "[Name]" with no arguments and "[Name(a, b)]" with them.
				return string.Format("[{0}{1}{2}{3}]", _propertyName, hasArgument ? "(" : string.Empty, arguments, hasArgument ? ")" : string.Empty);
			}
		}

		#endregion

		#region IDynamicPropertyInstruction Members

		Guid IDynamicPropertyInstruction.PropertyId
		{
			get { return _propertyId; }
		}

		string IDynamicPropertyInstruction.PropertyName
		{
			get { return _propertyName; }

			set
			{
				// Kept to the same rule as the constructor so a rename can never leave a blank
				// name.
				if (string.IsNullOrWhiteSpace(value))
					throw new ArgumentNullOrWhiteSpaceException("PropertyName");

				_propertyName = value;
			}
		}

		#endregion

		#region Static/Helper Methods

		private IEnumerable<FormulaError> AppendError(IEnumerable<FormulaError> errors, string summary)
		{
			return AppendError(errors, summary, null);
		}

		private IEnumerable<FormulaError> AppendError(IEnumerable<FormulaError> errors, string summary, string details)
		{
			return EnumerableUtilities.Append(errors, new FormulaError(this, summary, details));
		}

		private T CreateResultWithErrors(IEnumerable<FormulaError> errors)
		{
			// T must have a public parameterless constructor, so an error result always holds the
			// type's default value.
			return (T)new T().SetErrors(errors);
		}

		private IEnumerable<Result> CalculateArgumentResults(IEnumerable<IDynamicPropertyCalculator> calculators)
		{
			return GetArguments().Select(instruction => instruction.CalculateResult(calculators));
		}

		#endregion
	}
}
