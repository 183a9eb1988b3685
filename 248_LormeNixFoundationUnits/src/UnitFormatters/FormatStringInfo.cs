/*
 * Splits a composite format string into an ordered list of literal and argument components, and
 * supports reading the input back through an anchored regex. Top-level braces start argument
 * tokens. "{|»}" and "{|«}" markers set which components are optional. Components flagged Skip are
 * left out of both the regex and the rendered text. Subclasses create argument objects, decide how
 * argument numbers map to list positions, and may reject duplicates.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace LormeNix.Foundation.Units.UnitFormatters
{
	/// <summary>
	/// Holds a collection of <see cref="IFormatStringComponent"/> objects,
	/// provides utility methods for manipulating them in a consistent manner.
	/// </summary>
	/// <typeparam name="T">The type of <see cref="FormatStringArgument"/> contained in these components.</typeparam>
	public abstract class FormatStringInfo<T> : IFormatStringInfo where T : FormatStringArgument, new()
	{
		#region Fields
		private readonly List<IFormatStringComponent> _components;
		/// <summary>
		/// Every regex starts with this optional sign group, which TryParse reads as "sign".
		/// </summary>
		protected static readonly string SignRegex = "(?<sign>[+-])?";
		#endregion

		#region Constructors

		public FormatStringInfo()
		{
			_components = new List<IFormatStringComponent>();
		}

		/// <summary>
		/// Each component is cloned, so Skip or component edits on the copy do not reach the
		/// original; the extra count only reserves list capacity.
		/// </summary>
		protected FormatStringInfo(FormatStringInfo<T> original, int numExtraComponents = 0)
		{
			List<IFormatStringComponent> origComponents = original._components;
			int numOrigComp = origComponents.Count;
			_components = new List<IFormatStringComponent>(numOrigComp + numExtraComponents);
			for (int i = 0; i < numOrigComp; i++)
			{
				_components.Add(origComponents[i].Clone());
			}
		}

		#endregion

		#region Properties

		protected IList<IFormatStringComponent> Components
		{
			get { return _components; }
		}

		#endregion

		#region Methods
		public abstract IFormatStringInfo Clone();

		public virtual void Initialize(string formatString)
		{
			int componentStart = 0;
			int innerBraceDepth = 0;
			bool isOptional = false;
			int lastOptionalOver = 0;

			_components.Clear();

			for (int i = 0; i < formatString.Length; i++)
			{
				char ch = formatString[i];
				switch (ch)
				{
					case '{':
						{
							// Text since the last argument becomes a literal only when it is not
							// empty, and it takes the optional state in force at that point.
							if (innerBraceDepth == 0)
							{
								string literal = formatString.Substring(componentStart, i - componentStart);
								if (literal != string.Empty)
								{
									_components.Add(new FormatStringLiteral(literal) { IsOptional = isOptional });
								}
								componentStart = i;
							}

							innerBraceDepth++;
							continue;
						}

					case '}':
						{
							// Nested braces only change the depth, so the whole outer token, inner
							// braces included, is handled once when the depth returns to 0.
							innerBraceDepth--;
							break;
						}

					default:
						{
							continue;
						}
				}

				if (innerBraceDepth == 0)
				{
					string token = formatString.Substring(componentStart, i - componentStart + 1);
					// Tokens starting with "{|" are markers and are never added as components.
					if (token[1] == '|')
					{
						switch (token[2])
						{
							// A "«" closes a "»" region if one is open. Otherwise it marks every
							// component added since the last "«" as optional after the fact, for
							// example the literal and argument just before it.
							case '«':
								{
									if (isOptional)
									{
										isOptional = false;
									}
									else
									{
										for (int x = lastOptionalOver; x < _components.Count; x++)
										{
											_components[x].IsOptional = true;
										}
									}

									lastOptionalOver = _components.Count;
									break;
								}

							case '»':
								{
									// After "»", each component added afterwards is optional until
									// a "«" ends the region.
									isOptional = true;
									break;
								}
						}
					}
					else if (char.IsDigit(token[1]))
					{
						// Brace tokens that are neither markers nor start with a digit are
						// dropped, along with their text.
						T arg = new T();
						arg.Initialize(token);
						arg.IsOptional = isOptional;
						this.AddArgument(arg);
					}

					componentStart = i + 1;
				}
			}

			// Take the trailing string, and add it as a literal.
			string trailing = formatString.Substring(componentStart, formatString.Length - componentStart);
			// Trailing text after the last brace becomes a final literal with the current optional
			// state.
			if (trailing != string.Empty)
			{
				_components.Add(new FormatStringLiteral(trailing) { IsOptional = isOptional });
			}
		}

		public bool ContainsArgument(int argumentNumber)
		{
			return (this.GetArgumentIndex(argumentNumber) >= 0);
		}

		public bool TryGetLiteralFollowingArgument(int argumentNumber, out FormatStringLiteral literal)
		{
			int compIndex = GetArgumentIndex(argumentNumber);
			// Gives only the component that comes right after the argument, and only when it is a
			// literal; an argument in that spot counts as none.
			if (compIndex < 0 || ++compIndex >= _components.Count)
			{
				literal = null;
			}
			else
			{
				literal = _components[compIndex] as FormatStringLiteral;
			}

			return (literal != null);
		}

		public virtual string GetRegexString()
		{
			StringBuilder sb = new StringBuilder();
			// The regex is anchored at both ends, so the whole input must match, not just part of
			// it.
			sb.Append("^" + SignRegex);
			foreach (IFormatStringComponent component in _components)
			{
				if (!component.Skip)
				{
					sb.Append(component.ToRegexString());
				}
			}
			sb.Append("$");

			return sb.ToString();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < _components.Count; i++)
			{
				IFormatStringComponent component = _components[i];
				if (!component.Skip)
				{
					component.WriteTo(sb);
				}
			}

			return sb.ToString();
		}
		#endregion

		#region Protected Methods

		protected virtual bool AddArgument(T argument)
		{
			// A repeated argument number is dropped, so only the first "{0}" in a format string
			// takes effect.
			if (ContainsArgument(argument.Number)) { return false; }
			_components.Add(argument);
			return true;
		}

		protected abstract int GetArgumentIndex(int argumentNumber);

		#endregion
	}
}
