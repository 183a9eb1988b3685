/*
 * A named numeric value with a prompt and an integer unit type, compared by content. Equals
 * matches name, prompt and unit type and treats values within 0.00001 as equal; a variant can
 * ignore the value altogether. The == and != operators handle nulls and then defer to Equals.
 * Clone and the copy constructor give an independent instance.
 */
using System;

namespace LormeNix.Pieces
{
	[Serializable]
	public sealed class Variable : ICloneable
	{
		// Constructors

		public Variable(string name, string prompt, float value, int unitType)										{ Initialize(name, prompt, value, unitType); }

		/// <summary>
		/// The name is also used as the prompt.
		/// </summary>
		public Variable(string name, float value, int unitType)														{ Initialize(name, name, value, unitType); }

		public Variable(Variable from)
		{
			// A null source gives the same empty variable as the parameterless constructor.
			if (from != null)
				Initialize(from.Name, from.prompt, from.value, from.unitType);
			else
				Initialize();
		}

		public Variable()																							{ Initialize(); }

		public void Initialize()
		{
			_name		= "";
			_prompt		= "";
			_value		= 0;
			_unitType	= 0;
		}

		public void Initialize(string name, string prompt, float value, int unitType)
		{
			_name		= name;
			_prompt		= prompt;
			_value		= value;
			_unitType	= unitType;
		}

		// Overrides

		public override bool Equals(object obj)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			Variable v = (Variable)obj;

			// Values 1.000001 and 1.000004 differ by 0.000003 and so compare equal. Name and
			// prompt comparisons are ordinal and case-sensitive.
			return _name.Equals(v.Name) && _prompt.Equals(v.prompt) && Math.Abs(_value - v.value) < 0.00001 && _unitType == v.unitType;
		}

		/// <summary>
		/// With ignoreVariableValues false this gives the same result as Equals; with true it skips
		/// the value comparison.
		/// </summary>
		public bool EqualsIgnoringVariableValues(object obj, bool ignoreVariableValues)
		{
			if (obj == null || GetType() != obj.GetType())
				return false;

			Variable v = (Variable) obj;

			return _name.Equals(v.Name) &&
					_prompt.Equals(v.prompt) &&
					_unitType == v.unitType &&
				   (ignoreVariableValues || Math.Abs(_value - v.value) < 0.00001);
		}

		public static bool operator == (Variable v1, Variable v2)
		{
			// Casting to object makes these plain reference null checks, which avoids calling this
			// operator recursively.
			if (((object) v1) == null && ((object) v2) == null)
				return true;

			if (((object) v1) == null || ((object) v2) == null)
				return false;

			return v1.Equals((object) v2);
		}

		public static bool operator != (Variable v1, Variable v2)													{ return !(v1 == v2); }

		public override int GetHashCode()																			{ return base.GetHashCode(); }

		//-------------------------------------------------
		// Data Interface
		//-------------------------------------------------
		public string Name																							{ get { return _name; }
																					  set { _name = value; } }
		public string prompt																						{ get { return _prompt; }
																					  set { _prompt = value; } }
		public float value																							{ get { return _value; }
																					  set { _value = value; } }
		public int unitType																							{ get { return _unitType; }
																					  set { _unitType = value; } }
		//-------------------------------------------------
		// ICloneable Overrides
		//-------------------------------------------------
		public void Copy(Variable from)
		{
			if (from == null || ReferenceEquals(this, from))
				return;

			_name					= from.Name;
			_prompt					= from.prompt;
			_value					= from.value;
			_unitType				= from.unitType;
		}

		/// <summary>
		/// A shallow copy is independent here because every field is a string or a value type.
		/// </summary>
		public object Clone()																						{ return MemberwiseClone(); }

		// Member Variables

		private string			_name;
		private string			_prompt;
		private float			_value;
		private int				_unitType;
	}
}
