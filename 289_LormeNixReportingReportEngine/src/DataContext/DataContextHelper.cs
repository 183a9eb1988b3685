/*
 * Converts data context parts to their text form and back. Writing goes through MakeContextString,
 * which renders a primary part as Type={id} or Type=[ref] and appends parenthesised groups of
 * secondary parts. Reading goes through the TryParseContextString overloads, which drive the
 * recursive TryParseFragment, TryParseIdentifier and TrySkipWhiteSpace over a shared position
 * index and link child parts to parents through DataContextPart.Parent. The token constants near
 * the end are shared by both directions. Smaller helpers filter traversal paths, build
 * associations, compare part collections and convert comma-separated type lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using LormeNix.Reporting.ReportEngine.Resources;

#pragma warning disable 1591 // missing comments

namespace LormeNix.Reporting.ReportEngine.DataContext
{
	public static class DataContextHelper
	{
		/// <summary>
		/// Parses a type name case-insensitively, so "job" and "JOB" give the same member. A name
		/// that does not parse, including an empty one, becomes DataContextType.Error rather than
		/// throwing.
		/// </summary>
		static public DataContextType ContextTypeFromName(String name)
		{
			DataContextType contextType;

			if (!Enum.TryParse(name, true, out contextType))
			{
				contextType = DataContextType.Error;
			}
			return contextType;
		}

		/// <summary>
		/// The enum member name is the id written into context strings, which lets
		/// ContextTypeFromName read it back.
		/// </summary>
		static public string ContextTypeToId(DataContextType type)
		{
			return type.ToString();
		}

		/// <summary>
		/// Secondary parts are written only when a primary part exists. A null primary gives an
		/// empty string even if secondaries are passed, and a null secondary collection gives just
		/// the primary part.
		/// </summary>
		static public string MakeContextString(DataContextPart primaryPart, ReadOnlyCollection<DataContextPart> secondaryParts)
		{
			if (primaryPart != null && secondaryParts != null)
			{
				string primaryContext = MakePrimaryContextPart(primaryPart);
				return AppendSecondaryContextParts(primaryContext, secondaryParts);
			}
			if (primaryPart != null)
			{
				return MakePrimaryContextPart(primaryPart);
			}
			return string.Empty;
		}

		//  For example: with Type = Job and Value = "CU/155FUS" this will return: 'Job={CU/155FUS}'
		static public string MakePrimaryContextPart(DataContextPart primaryPart)
		{
			if (primaryPart != null)
			{
				return MakePrimaryContextPart(primaryPart.ContextType, primaryPart.ContextValue, primaryPart.ValueType);
			}
			return string.Empty;
		}

		//  For example: with Type = Job and Value = "CU/155FUS" this will return: 'Job={CU/155FUS}'
		static public string MakePrimaryContextPart(DataContextType type, string value, DataContextValueType valueType)
		{
			// The output is the type id, then '=', then the value wrapped by AddDelimeters, so an
			// empty Id value is written as Type={*}.
			StringBuilder contextString = new StringBuilder(ContextTypeToId(type));
			contextString.Append("=");
			contextString.Append(AddDelimeters(value, valueType));
			return contextString.ToString();
		}
		
		/// <summary>
		/// Consecutive secondary parts of the same type share one group, with their values
		/// separated by commas. For example, a primary P with parts T1 {a}, T1 {b}, T2 {c} gives
		/// P(T1={a},{b})(T2={c}). Only adjacent parts are merged, so the order T1, T2, T1 would
		/// give three groups. A null or empty collection returns the primary text unchanged.
		/// </summary>
		static public string AppendSecondaryContextParts(string primaryContext, ReadOnlyCollection<DataContextPart> secondaryParts)
		{
			StringBuilder contextString = new StringBuilder(primaryContext);

			if (secondaryParts != null && secondaryParts.Count > 0)
			{
				bool first = true;
				// The first group is opened before the loop, so the loop only has to close and
				// reopen a group when the type changes.
				DataContextType currentType = secondaryParts[0].ContextType;
				contextString.Append("(");
				contextString.Append(ContextTypeToId(secondaryParts[0].ContextType));
				contextString.Append("=");
				for (int i = 0; i < secondaryParts.Count; i++)
				{
					if (secondaryParts[i].ContextType != currentType)
					{
						contextString.Append(")");
						// Resetting first keeps a comma from being written before the first value
						// of the new group.
						first = true;
						currentType = secondaryParts[i].ContextType;
						contextString.Append("(");
						contextString.Append(ContextTypeToId(secondaryParts[i].ContextType));
						contextString.Append("=");
					}

					if (first)
					{
						first = false;
					}
					else
					{
						contextString.Append(",");
					}
					contextString.Append(AddDelimeters(secondaryParts[i].ContextValue, secondaryParts[i].ValueType));
				}
				contextString.Append(")");
			}
			return contextString.ToString();
		}

		/// <summary>
		/// Writes a single group for one type from plain values, all delimited with the same value
		/// type. For example, values a and b of type T give primary(T={a},{b}); a null or empty
		/// list adds nothing.
		/// </summary>
		static public string AppendSecondaryContextParts(string primaryContext, DataContextType secondaryType, ReadOnlyCollection<string> values, DataContextValueType valueType)
		{
			StringBuilder contextString = new StringBuilder(primaryContext);
			
			if (values != null && values.Count > 0)
			{
				contextString.Append("(");
				contextString.Append(ContextTypeToId(secondaryType));
				contextString.Append("=");
				for (int i = 0; i < values.Count; ++i)
				{
					if (i != 0)
					{
						contextString.Append(",");
					}

					contextString.Append(AddDelimeters(values[i], valueType));
				}
				contextString.Append(")");
			}
			return contextString.ToString();
		}

		/// <summary>
		/// Accepts exactly one top-level part and its direct children. The first part without a
		/// parent becomes the primary, and every other part must have the primary as its parent. A
		/// second top-level part, as from Type={a},{b} or a '+' sequence, fails with the
		/// multiple-primary message. A part nested two levels deep fails with an empty error
		/// string.
		/// </summary>
		static public bool TryParseContextString(string contextString, out DataContextPart primaryPart,
										  out List<DataContextPart> secondaryParts, out string errorDetails)
		{
			primaryPart = null;
			secondaryParts = null;
			errorDetails = null;

			if (string.IsNullOrWhiteSpace(contextString))
			{
				errorDetails = EngineResourceHelper.GetResourceString("DataContext_EmptyContextString");
				return false;
			}

			int position = 0;
			List<DataContextPart> resultParts;

			if (TryParseFragment(contextString, false, ref position, out resultParts, out errorDetails))
			{
				foreach (DataContextPart part in resultParts)
				{
					if (part.Parent == null &&
						primaryPart == null)
					{
						primaryPart = part;
						break;
					}
				}
				secondaryParts = new List<DataContextPart>(resultParts.Count - 1);

				foreach (DataContextPart part in resultParts)
				{
					if (part == primaryPart)
					{
						continue;
					}
					if (part.Parent == null)
					{
						errorDetails = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataContext_MultiplePrimaryParts"), contextString);
						return false;
					}
					if (part.Parent == primaryPart)
					{
						secondaryParts.Add(part);
					}
					else
					{
						errorDetails = string.Empty;
						return false;
					}
				}
				return true;
			}

			if (!string.IsNullOrWhiteSpace(errorDetails))
			{
				errorDetails = EngineResourceHelper.GetResourceString(errorDetails);
			}
			return false;
		}

		/// <summary>
		/// Accepts any number of top-level parts, each starting a new ExternalDataContext that
		/// collects the parts after it. For example, A={x}(B={y},{z})+A={w} yields two contexts: x
		/// with secondaries y and z, and w with none.
		/// </summary>
		static public bool TryParseContextString(string contextString,
											 out IEnumerable<ExternalDataContext> dataContexts,
											 out string errorDetails)
		{
			dataContexts = null;
			errorDetails = null;

			if (string.IsNullOrWhiteSpace(contextString))
			{
				errorDetails = EngineResourceHelper.GetResourceString("DataContext_EmptyContextString");
				return false;
			}

			int position = 0;
			DataContextPart primaryPart = null;
			List<DataContextPart> secondaryParts = null;
			List<ExternalDataContext> primaryPartList = new List<ExternalDataContext>();

			List<DataContextPart> resultParts;
			if (TryParseFragment(contextString, false, ref position, out resultParts, out errorDetails))
			{
				foreach (DataContextPart part in resultParts)
				{
					// This relies on TryParseFragment returning each parent before its children,
					// so a part with a parent belongs to the most recent top-level part.
					// Grandchildren are gathered as secondaries of that part too.
					if (part.Parent == null)
					{
						if (primaryPart != null)
						{
							primaryPartList.Add(new ExternalDataContext(primaryPart, secondaryParts));
						}
						primaryPart = part;
						secondaryParts = null;
					}
					else
					{
						if (secondaryParts == null)
						{
							secondaryParts = new List<DataContextPart>();
						}
						secondaryParts.Add(part);
					}
				}

				// The last primary is stored here because the loop saves a context only when the
				// next primary appears.
				if (primaryPart != null)
				{
					primaryPartList.Add(new ExternalDataContext(primaryPart, secondaryParts));
				}

				dataContexts = primaryPartList;
				return true;
			}

			if (!string.IsNullOrWhiteSpace(errorDetails))
			{
				errorDetails = EngineResourceHelper.GetResourceString(errorDetails);
			}
			return false;
		}

		
		//
		//  Returns false if the parsing of the string fails.
		//
		static private bool TryParseFragment(string source, bool needsClosingBracket, ref int position,
											  out List<DataContextPart> parts, out string error)
		{
			// Parses one Type=value fragment starting at position and leaves position after what
			// it consumed. Values are {id} or [ref]. After a value, ',' moves to another value of
			// the same type, '(' opens a child fragment parsed recursively with
			// needsClosingBracket set, ')' ends such a child, and '+' starts further top-level
			// fragments. Parts come back in reading order, each parent before its children. A
			// fragment that is only whitespace returns true with no parts.
			string resultError = null;
			List<DataContextPart> resultParts = new List<DataContextPart>();

			if (TrySkipWhiteSpace(source, ref position))
			{
				// Each token constant is a single character, so the parser compares chars taken
				// from their first position.
				char equalsToken = _contextTypeSeperatorToken[0];
				char idStartToken = _IdStartToken[0];
				char refStartToken = _ReferenceStartToken[0];
				char groupSeperatorToken = _contextGroupSeperatorToken[0];
				char groupStartToken = _contextGroupStartToken[0];
				char groupEndToken = _contextGroupEndToken[0];
				char sequenceToken = _dataContextSeperatorToken[0];

				// Get the type context
				StringBuilder typeName = new StringBuilder();
				// The type name runs up to whitespace or '=' and may be empty, which
				// ContextTypeFromName maps to Error.
				while (position < source.Length)
				{
					char ch = source[position];
					if (char.IsWhiteSpace(ch) || ch == equalsToken)
					{
						break;
					}
					typeName.Append(ch);
					position++;
				}
				DataContextType contextType = ContextTypeFromName(typeName.ToString());
				DataContextPart parentPart = null;
				// Only a name that parses to None is rejected here. Any other result, including
				// Error from a failed parse, goes on to the '=' check.
				if (contextType == DataContextType.None)
				{
					resultError = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataContext_UnrecognisedType"), typeName.ToString());
				}
				else if (TrySkipWhiteSpace(source, ref position))
				{
					// Reaching the end of the source right after the type name, or finding any
					// character other than '=', gives the equals-expected error.
					if (source[position] == equalsToken)
					{
						position++;
						while (TrySkipWhiteSpace(source, ref position))
						{
							// Now we have an id or reference, some sequence tokens or some optional groups.
							char ch = source[position];
							if (ch == idStartToken || ch == refStartToken)
							{
								DataContextPart part;
								if (!TryParseIdentifier(source, ref position, contextType, out part, out resultError))
								{
									break;
								}
								resultParts.Add(part);
								// The latest value becomes the parent of any '(' group that
								// follows it. In T={a},{b}(U={c}), for example, the U part belongs
								// to b.
								parentPart = part;

								if (TrySkipWhiteSpace(source, ref position))
								{
									ch = source[position];
									// A ')' after a value closes this fragment only when the
									// fragment was opened by '('. At top level it is reported as
									// an extra bracket.
									if (ch == groupEndToken)
									{
										if (needsClosingBracket)
										{
											position++;
											break;
										}
										else
										{
											resultError = EngineResourceHelper.GetResourceString("DataContext_ExtraClosingBracket");
											break;
										}
									}
									if (ch == groupSeperatorToken)
									{
										// The comma is consumed here so the next pass of the loop
										// starts at the following value.
										position++;
										continue;
									}
									// A '+' or '(' is left unconsumed and handled by its own
									// branch on the next pass.
									if (ch == sequenceToken)
									{
										continue;
									}
									if (ch == groupStartToken)
									{
										continue;
									}

									resultError = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataContext_UnexpectedCharAfterPart"), part.ToString(), source.Substring(position));
									break;
								}
								// When no characters remain after the value, a top-level fragment
								// ends normally, but inside a group it means the ')' is missing.
								if (needsClosingBracket)
								{
									resultError = EngineResourceHelper.GetResourceString("DataContext_MissingClosingBracket");
									break;
								}
								break;
							}
							// A group must follow a value, so a '(' directly after '=' is reported
							// as a missing parent.
							if (ch == groupStartToken)
							{
								position++;
								if (parentPart == null)
								{
									resultError = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataContext_MissingParent"), contextType);
									break;
								}
								List<DataContextPart> children;
								if (!TryParseFragment(source, true, ref position, out children, out resultError))
								{
									break;
								}
								// Only direct children are re-parented. Parts nested deeper
								// already point at their own parent from the inner call.
								foreach (DataContextPart childPart in children)
								{
									if (childPart.Parent == null)
									{
										childPart.Parent = parentPart;
									}
								}
								resultParts.AddRange(children);
							}
							else if (ch == groupEndToken)
							{
								if (needsClosingBracket)
								{
									position++;
									break;
								}
								resultError = EngineResourceHelper.GetResourceString("DataContext_ExtraClosingBracket");
								break;
							}
							else if (ch == sequenceToken)
							{
								// Each '+' starts a new top-level fragment whose parts keep a null
								// parent. The recursive call handles any later '+' itself.
								while (TrySkipWhiteSpace(source, ref position))
								{
									position++; // Skip the token.
									List<DataContextPart> children;
									if (!TryParseFragment(source, false, ref position, out children, out resultError))
									{
										break;
									}
									resultParts.AddRange(children);
								}
								break;
							}
							else
							{
								// Any other character is an error. Before a value, the message
								// asks for '{' or '['; after a value, it quotes the part and the
								// remaining text.
								if (parentPart == null)
								{
									resultError = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataContext_PartValueStartExpected"), _IdStartToken, _ReferenceStartToken);
								}
								else
								{
									resultError = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataContext_UnexpectedCharAfterPart"), parentPart.ToString(), source.Substring(position));
								}
								break;
							}
						}
						// A fragment such as Type= with nothing after it ends with neither parts
						// nor an error, so the missing-value error is raised here.
						if (resultParts.Count <= 0 && resultError == null)
						{
							resultError = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataContext_MissingValue"), source);
						}
					}
					else
					{
						resultError = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataContext_EqualsExpected"), _contextTypeSeperatorToken);
					}
				}
				else
				{
					resultError = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataContext_EqualsExpected"), _contextTypeSeperatorToken);
				}
			}
			// Parts read before a failure are still returned alongside the error; success depends
			// only on the error being null.
			parts = resultParts;
			error = resultError;
			return error == null;
		}

		/// <summary>
		/// Finds paths that start at any object that provides a specific data context.
		/// </summary>
		/// <param name="type">The type to look for.</param>
		/// <param name="traversalPaths">A collection of traversal paths to search.</param>
		static public ReadOnlyCollection<DataTraversalPath> GetDataSelectionPathsContainingType(DataContextType type, ReadOnlyCollection<DataTraversalPath> traversalPaths)
		{
			// Matching paths keep their input order, and a null input gives an empty collection,
			// never null.
			List<DataTraversalPath> resultTypes = new List<DataTraversalPath>();

			if (traversalPaths != null)
			{
				foreach (DataTraversalPath path in traversalPaths)
				{
					if (path.Contains(type))
					{
						resultTypes.Add(path);
					}
				}
			}
			return resultTypes.AsReadOnly();
		}

		static public void AddDataAssociationsToResults(DataContextPart part, System.Collections.IEnumerable list, List<DataAssociation> results)
		{
			if (results == null)
			{
				throw new ArgumentNullException("results");
			}

			// Pairs part with every element of list, appending one DataAssociation each. The
			// foreach casts each element to DataContextPart, so an element of another type throws
			// InvalidCastException. A null list adds nothing.
			if (list != null)
			{
				foreach (DataContextPart otherPart in list)
				{
					results.Add(new DataAssociation(part, otherPart));
				}
			}
		}

		static public void UpdateContextManagerTypeNameInContextParts(IEnumerable<DataContextPart> contextParts, string contextManagerTypeName)
		{
			// Overwrites the manager type name on every part, null included; a null sequence is
			// ignored.
			if (contextParts != null)
			{
				foreach (DataContextPart part in contextParts)
				{
					part.ContextManagerTypeName = contextManagerTypeName;
				}
			}
		}

		static public bool AreContextCollectionsTheSame(ReadOnlyCollection<DataContextPart> first, ReadOnlyCollection<DataContextPart> second)
		{
			if (first == second) // Handles both nulls and same ref.
			{
				return true;
			}
			if (first == null || second == null)
			{
				return false;
			}
			// Equality is positional, so the same parts in a different order count as different.
			// Each pair is compared with SameDataAs, which ignores parents and compares
			// application data by reference.
			if (first.Count != second.Count)
			{
				return false;
			}
			for (int i = 0; i < first.Count; ++i)
			{
				if (!first[i].SameDataAs(second[i]))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// set the contexts that are permitted in a given multimatch context
		/// </summary>
		/// <param name="multiContext">the list of contexts</param>
		static public IList<DataContextType> DefineAllowedContextTypes(string multiContext)
		{
			// Items are matched case-sensitively, unlike ContextTypeFromName. An item that is not
			// a member name is skipped, and a repeated member is added each time it appears.
			List<DataContextType> allowableContexts = new List<DataContextType>();
			if (!string.IsNullOrEmpty(multiContext))
			{
				string[] allContexts = multiContext.Split(new char[] { ',' }); // specifications are separated by commas.
				foreach (string item in allContexts)
				{
					DataContextType outcome;
					if (Enum.TryParse(item, out outcome)) // is the item a member of enum
					{
		                DataContextType typeToAdd = (DataContextType)Enum.Parse(typeof(DataContextType), item);
                        allowableContexts.Add(typeToAdd);
					}
				}
            }
			return allowableContexts;
		}

		static public string CreateMultiContextText(IList<DataContextType> contextTypes)
		{
			// Inverse of DefineAllowedContextTypes: member names joined by commas without spaces.
			// A null or empty input gives an empty string.
			if (contextTypes != null)
			{
				StringBuilder builder = new StringBuilder();
				foreach (DataContextType type in contextTypes)
				{
					if (builder.Length > 0)
					{
						builder.Append(",");
					}
					builder.Append(type.ToString());
				}
				return builder.ToString();
			}
			return string.Empty;
		}

		/// <summary>
		/// Used by AddIdDelimeters and AddReferenceDelimiters when a value is null or empty, giving
		/// {*} or [*].
		/// </summary>
		public const string WildcardValue = "*";
		/// <summary>
		/// Tokens of the context-string syntax, shared by the writer and the parser; the parser
		/// reads only their first character.
		/// </summary>
		private const string _contextTypeSeperatorToken = "=";
		private const string _IdStartToken = "{";
		private const string _IdEndToken = "}";
		private const string _ReferenceStartToken = "[";
		private const string _ReferenceEndToken = "]";
		private const string _contextGroupStartToken = "(";
		private const string _contextGroupSeperatorToken = ",";
		private const string _contextGroupEndToken = ")";
		private const string _dataContextSeperatorToken = "+";

		static private bool TryParseIdentifier(string source, ref int position, DataContextType contextType,
											   out DataContextPart contextPart, out string errorMessage)
		{
			// The start token selects both the closing token and the value type. Any other start
			// character returns the bad-value error.
			char startToken = source[position];
			char endToken;
			DataContextValueType valueType;
			if (startToken == _IdStartToken[0])
			{
				endToken = _IdEndToken[0];
				valueType = DataContextValueType.Id;
			}
			else if (startToken == _ReferenceStartToken[0])
			{
				endToken = _ReferenceEndToken[0];
				valueType = DataContextValueType.Reference;
			}
			else
			{
				errorMessage = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataContext_BadValue"), source.Substring(position));
				contextPart = null;
				return false;
			}

			int startPos = position;
			StringBuilder identifier = new StringBuilder();
			position++;
			bool found = false;
			// Everything up to the first matching close token becomes the value verbatim, spaces
			// included. There is no escaping, so an id cannot contain '}'. Without a close token,
			// the error quotes the rest of the source from the start token.
			while (position < source.Length)
			{
				char ch = source[position++];
				if (ch == endToken)
				{
					found = true;
					break;
				}
				identifier.Append(ch);
			}

			if (found)
			{
				contextPart = new DataContextPart(contextType, identifier.ToString(), valueType);
				errorMessage = null;
				return true;
			}

			errorMessage = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("DataContext_BadValue"), source.Substring(startPos));
			contextPart = null;
			return false;
		}

		/// <summary>
		/// Moves position past whitespace and returns true only if a character is left to read, so
		/// after a true result callers can index source[position].
		/// </summary>
		static private bool TrySkipWhiteSpace(string source, ref int position)
		{
			while (position < source.Length)
			{
				if (!char.IsWhiteSpace(source[position]))
				{
					return true;
				}
				position++;
			}
			return false;
		}

		/// <summary>
		/// Any value type other than Id is written with reference brackets.
		/// </summary>
		static private string AddDelimeters(string value, DataContextValueType valueType)
		{
			if (valueType == DataContextValueType.Id)
			{
				return AddIdDelimeters(value);
			}
			return AddReferenceDelimiters(value);
		}

		static private string AddIdDelimeters(string id)
		{
			string resultId;
			// Values are trimmed and a bracket is added only where missing, so " x " and "{x}"
			// both become {x}, and a null or empty value becomes {*}.
			if (string.IsNullOrEmpty(id))
			{
				resultId = DataContextHelper.WildcardValue;
			}
			else
			{
				resultId = id.Trim();
			}
			if (!resultId.StartsWith(_IdStartToken, StringComparison.Ordinal))
			{
				resultId = _IdStartToken + resultId;
			}
			if (!resultId.EndsWith(_IdEndToken, StringComparison.Ordinal))
			{
				resultId += _IdEndToken;
			}
			return resultId;
		}

		static private string AddReferenceDelimiters(string reference)
		{
			// Follows the same rules as AddIdDelimeters with square brackets: " r " becomes [r]
			// and an empty value becomes [*].
			string resultReference;
			if (string.IsNullOrEmpty(reference))
			{
				resultReference = DataContextHelper.WildcardValue;
			}
			else
			{
				resultReference = reference.Trim();
			}
			if (!resultReference.StartsWith(_ReferenceStartToken, StringComparison.Ordinal))
			{
				resultReference = _ReferenceStartToken + resultReference;
			}
			if (!resultReference.EndsWith(_ReferenceEndToken, StringComparison.Ordinal))
			{
				resultReference += _ReferenceEndToken;
			}
			return resultReference;
		}
	}
}
