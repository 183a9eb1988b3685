/*
 * Represents a numeric input that is either a fixed number or a reference to a Variable. A
 * ParameterType tag selects how it reads: distance, plain float, member depth ratio, or positive
 * or negative variable. Setting a number through value, distance or memberDepthRatio drops any
 * variable and switches the type, while Set(Variable, bool) binds a variable with a sign. Copy and
 * Clone share the referenced Variable rather than duplicating it.
 */
using System;

namespace LormeNix.Pieces
{
	[Serializable]
	public class Parameter : ICloneable
	{
		// Constructors

		public Parameter()																							{ Initialize(); }

		// Initialize

		public virtual void Initialize()
		{
			_paramType	= ParameterType.Distance;
			_variable	= null;
			_value		= 0;
		}

		//-------------------------------------------------
		// ParameterType Interface
		//-------------------------------------------------

		public ParameterType paramType																				{ get { return _paramType; }
																					  set { _paramType = value; } }

		/// <summary>
		/// set<Does NOTHING>. Implemented for backward compatibility with Notch Design.
		/// </summary>
		public bool measurement																						{ get { return _paramType == ParameterType.Distance; }
																					  set { } }

		public bool IsVariable																						{ get { return _variable != null; } }

		/// <summary>
		/// A variable takes precedence over the stored number and is negated only for
		/// NegativeVariable. For example, a variable holding 2.5 reads as -2.5 then, and as 2.5 for
		/// any other type.
		/// </summary>
		public float value																							{ get { if (IsVariable) return (_paramType == ParameterType.NegativeVariable) ? (-1.0f * _variable.value) : _variable.value;
																							  else return _value; }
																					  set { _variable = null;
																							_value = value;
																							_paramType = ParameterType.FloatValue; } }
		/// <summary>
		/// Unlike value, this getter never negates, so a NegativeVariable holding 3 reads as 3 here
		/// but -3 through value.
		/// </summary>
		public float memberDepthRatio																				{ get { return (IsVariable) ? _variable.value : _value; }
																					  set { _variable = null;
																							_paramType = ParameterType.MemberDepth;
																							_value = value; } }
		/// <summary>
		/// Reading distance goes through value, so it returns the variable's value when one is
		/// bound.
		/// </summary>
		public float distance																						{ get { return value; }
																					  set { _variable = null;
																							_paramType = ParameterType.Distance;
																							_value = value; } }
		/// <summary>
		/// Assigning variable keeps the current type, whereas memberDepthRatioVariable also
		/// switches the type to MemberDepth.
		/// </summary>
		public Variable variable																					{ get { return _variable; }
																					  set { _variable = value; return; } }
		public Variable memberDepthRatioVariable																	{ get { return _variable; }
																					  set { _variable = value; _paramType = ParameterType.MemberDepth; } }

		/// <summary>
		/// Only the two variable types carry a sign, and every other type reports 0. The setter
		/// only flips between PositiveVariable and NegativeVariable; a zero, or any other type,
		/// leaves the type unchanged.
		/// </summary>
		public float sign																							{ get { if (_paramType == ParameterType.NegativeVariable) return -1.0f;
																							  if (_paramType == ParameterType.PositiveVariable) return 1.0f;
																							  return 0.0f; }
																							set { if (value < 0.0f && _paramType == ParameterType.PositiveVariable)
																										_paramType = ParameterType.NegativeVariable;
																							else if (value > 0.0f && _paramType == ParameterType.NegativeVariable)
																										_paramType = ParameterType.PositiveVariable; } }
		public bool isMemberDepthRatio																				{ get { return _paramType == ParameterType.MemberDepth; } }

		public void Set(Variable variable, bool negativeValue)
		{
			if (negativeValue)
				_paramType = ParameterType.NegativeVariable;
			else
				_paramType = ParameterType.PositiveVariable;

			_variable = variable;
		}

		public void Set(float value, bool distance)
		{
			_variable = null;

			if (distance)
				_paramType = ParameterType.Distance;
			else
				_paramType = ParameterType.FloatValue;

			_value = value;
		}

		public void SetMemberDepthRatio(float value)																{ memberDepthRatio = value; }

		//-------------------------------------------------
		// ICloneable Overrides
		//-------------------------------------------------
		public virtual void Copy(Parameter from)
		{
			if (from == null || ReferenceEquals(this, from))
				return;

			_paramType = from._paramType;
			_value = from._value;
			_variable = from._variable;
		}

		public virtual object Clone()
		{
			Parameter parameter = (Parameter) MemberwiseClone();

			// This keeps the same Variable reference that MemberwiseClone already copied, so the
			// clone and the source share one Variable.
			parameter.variable = variable;

			return parameter;
		}

		//-------------------------------------------------
		// Private Data
		//-------------------------------------------------

		private ParameterType	_paramType;
		private Variable		_variable;
		private float			_value;
	}
}
