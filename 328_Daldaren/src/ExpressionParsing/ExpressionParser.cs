/*
 * Turns expression text into an evaluable SimpleExpression tree, using a swappable process-wide
 * ParserHelper that defines the grammar. ParseExpression splits the text with
 * GetStringConstituents and joins adjacent separator characters that form an operator in
 * CombineKnownConstituents. It then maps each piece to a token. ParseTypeArray collapses
 * parenthesized groups and function calls, working from the right, and Helper.ParseSubExpression
 * folds the remaining flat list. CreateExpression defers all of this in ExpressionWrapper until
 * the expression is first used. The static Helper, Items and RuntimeItems are shared by every
 * caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using System.Text;

using Daldaren.Utilities;
using Daldaren.LocalizedStrings;
using System.Drawing;
using LormeNix.Utilities;
using System.Linq;

namespace Daldaren.ExpressionParsing
{
	/// <summary>
	/// Summary description for ExpressionParser.
	/// </summary>
	public static class ExpressionParser
	{
		/// <summary>
		/// Lazily created as GeneralMathParserHelper. Every tokenize and parse step reads this one
		/// static, so changing it changes all later parses.
		/// </summary>
		private static ParserHelper helper;
		public static ParserHelper Helper
		{
			get
			{
				if (helper == null)
					helper = new GeneralMathParserHelper();
				return helper;
			}
			set { helper = value; }
		}

		public static bool ParallelLineErrorMessageDisplayed = false;
		public static PointF ClickedPoint = new PointF(0.0f, 0.0f);
		public static PointF[] CurrentReferenceLine =  new PointF[2] { new PointF(0.0f, 0.0f), new PointF(0.0f, 0.0f) };

		private static BaseEntityCollection items = new BaseEntityCollection();
		public static BaseEntityCollection Items { get { return items; } }

		/// <summary>
		/// Replaceable through the setter; ClearCache empties whichever collection is current.
		/// </summary>
		private static RuntimeCollectionContainerCollection runtimeItems = new RuntimeCollectionContainerCollection();
		public static RuntimeCollectionContainerCollection RuntimeItems
		{
			get { return runtimeItems; }
			set { runtimeItems = value; }
		}

		/// <summary>
		/// Returns null for null or empty text. Otherwise nothing is parsed yet, and errors surface
		/// when the wrapper is first validated or evaluated.
		/// </summary>
		public static SimpleExpression CreateExpression(string expressionText)
		{
			if (expressionText == null || expressionText.Length == 0)
				return null;

			return new ExpressionWrapper(expressionText, Helper);
		}

		/// <summary>
		/// Pairs the text with the helper current at creation and parses on first use. A later
		/// change to ExpressionParser.Helper therefore does not alter this expression's grammar.
		/// </summary>
		[Serializable]
		class ExpressionWrapper : SimpleExpression
		{
			string expressionText;
			ParserHelper helper;
			SimpleExpression expression;
			public ExpressionWrapper(string expressionText, ParserHelper helper)
			{
				this.expressionText = expressionText;
				this.helper = helper;
			}

			public override object Value
			{
				get
				{
					if (IsValid)
						return expression.Value;
					return null;
				}
			}

			/// <summary>
			/// Evaluates the parsed expression; an expression that cannot parse yields null.
			/// </summary>
			public override object Evaluate()
			{
				return IsValid ? expression.Evaluate() : null;
			}

            /// <summary>
            /// Each read retries the parse while expression is still null, so unparseable text is
            /// parsed again on every access. Once parsing succeeds, the result is kept.
            /// </summary>
            public override bool IsValid
            {
                get
                {
                    ValidateExpression();
				    return expression != null;
                }
            }

			void ValidateExpression()
			{
				if (expression == null)
				{
					// The parse methods read the static Helper, so this wrapper's helper is
					// swapped in. The previous helper is restored in finally, even when parsing
					// throws.
					ParserHelper oldHelper = ExpressionParser.Helper;
					try
					{
						ExpressionParser.Helper = helper;
						List<object> textlist = ExpressionParser.ParseExpression(expressionText, false); ;
						// An empty token list, as for text of only spaces, leaves expression null
						// and the wrapper invalid.
						if (textlist.Count > 0)
						{
							expression = ExpressionParser.ParseTypeArray(textlist.ToArray()) as SimpleExpression;
						}
					}
					catch (StackOverflowException soe)
					{
						throw new InvalidTextException("'" + expressionText + "' creates a circular dependency",
							soe.Message + "\n\n" + soe.StackTrace, "'" + expressionText + "' creates a circular dependency");
					}
					finally
					{
						ExpressionParser.Helper = oldHelper;
					}
				}
			}

			public override void TraceLogEvaluatedParameter(int indentCount)
			{
				expression.TraceLogEvaluatedParameter(indentCount);
			}

			/// <summary>
			/// Falls back to SimpleExpression's own check when the text does not parse or the
			/// parsed node says no.
			/// </summary>
			public override bool IsOfType(Type type)
			{
				if (IsValid && expression.IsOfType(type))
					return true;
				return base.IsOfType(type);
			}

			public override object ValueAsFloat
			{
				get
				{
					if (IsValid)
						return expression.ValueAsFloat;
					return base.ValueAsFloat;
				}
			}
		}

		[Serializable]
		class UndefinedTextExpression : SimpleExpression
		{
			string undefinedText;
			public UndefinedTextExpression(string undefinedText)
			{
				this.undefinedText = undefinedText;
			}
			public override object Value { get { return undefinedText; } }
		}

		/// <summary>
		/// Parses with throwInvalid set, so the first unrecognized piece throws. It rethrows
		/// InvalidTextException with the full expression text as its first argument, and the parsed
		/// result is discarded.
		/// </summary>
		public static void ValidateExpression( string expression)
		{
			try
			{
				ParseTypeArray(ExpressionParser.ParseExpression(expression, true).ToArray());
			}
			catch (InvalidTextException exc)
			{
				throw new InvalidTextException(expression, exc.ErrorText, exc.Message);
			}
			catch (StackOverflowException soe)
			{
				throw new InvalidTextException("'" + expression + "' creates a circular dependency", 
					soe.Message + "\n\n" + soe.StackTrace, "'" + expression + "' creates a circular dependency");
			}
		}

		/// <summary>
		/// True when any helper lookup except the separator check accepts the name; functions are
		/// asked with null arguments. Empty text is never in use.
		/// </summary>
		public static bool IsNameInUse( string name )
		{
			if (name.Length > 0)
			{
				object o = null;
				if (Helper.GetOperator(name, out o))
					return true;

				if (Helper.GetNoParameterFunction(name, out o))
					return true;

				if (Helper.GetUnaryFunction(name, null, out o))
					return true;

				if (Helper.GetBinaryFunction(name, null, null, out o))
					return true;

				if (Helper.GetTertiaryFunction(name, null, null, null, out o))
					return true;

				if (Helper.GetPredefinedValue(name, out o))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Produces one token per piece: separators, operators, function placeholders built with
		/// null arguments, values, or UndefinedTextExpression for anything unknown. Text starting
		/// with an apostrophe becomes a single CommentExpression.
		/// </summary>
		public static List<object> ParseExpression(string text, bool throwInvalid)
		{
			List<object> textlist = new List<object>();

			if (text.Length > 0)
			{
				if (text[0].Equals('\''))
				{
					textlist.Add(CommentExpression.Singleton);
					return textlist;
				}
			}

			char[] separators = Helper.Separators;
			string[] constituents = CombineKnownConstituents(GetStringConstituents(text, separators, true), separators);
			// The lookups run in this order and the first hit wins, so a name that is both a
			// function and a predefined value becomes the function.
			foreach (string s in constituents)
			{
				object o;
				if (s.Length == 1 && s.IndexOfAny(separators) >= 0 && Helper.GetSeparator(s, out o))
					textlist.Add(o);
				else if (Helper.GetOperator(s, out o))
					textlist.Add(o);
				else if (Helper.GetNoParameterFunction(s, out o))
					textlist.Add(o);
				else if (Helper.GetUnaryFunction(s, null, out o))
					textlist.Add(o);
				else if (Helper.GetBinaryFunction(s, null, null, out o))
					textlist.Add(o);
				else if (Helper.GetTertiaryFunction(s, null, null, null, out o))
					textlist.Add(o);
				else if (Helper.GetPredefinedValue(s, out o))
					textlist.Add(o);
				else
				{
					o = new UndefinedTextExpression(s);
					textlist.Add(o);

					if (throwInvalid)
					{
						throw new InvalidTextException("", s, string.Format(Strings.Text(Strings.ID.FramingTemplate_InvalidExpressions_UndefinedSubString_ErrMsg), s));
					}
				}
			}

			return textlist;
		}

		/// <summary>
		/// Finds the rightmost left parenthesis, whose group can hold no further parentheses, and
		/// the first right parenthesis after it. It replaces the whole group with one parsed
		/// expression, then restarts the scan from the end until no left parenthesis is left. The
		/// flat list that remains goes to Helper.ParseSubExpression.
		/// </summary>
		private static object ParseTypeArray(object[] objList)
		{
			int listLength = objList.GetUpperBound(0) + 1;
			int i;
			object[] subList = null;

			object[] newList;
			SimpleExpression subExp;
			SimpleExpression subExp1;
			SimpleExpression subExp2;
			SimpleExpression subExp3;
			ArrayList arrayList = new ArrayList(objList);

			i = listLength - 1;
			while (i >= 0)
			{
				if (arrayList[i].GetType() == typeof(LeftParen))
				{
					int GroupStart = i;
					int GroupEnd;
					
					int j = GroupStart + 1;
					// Check for missing closing parathensis when numbers have a 0 decimal point and are written as 1. instead of 1
					if (j == arrayList.Count)
						throw new InvalidTextException("", ")", "missing closing parenthesis");
					while (j < arrayList.Count)
					{
						if (arrayList[j].GetType() == typeof(RightParen))
						{
							GroupEnd = j;

							object o = GroupStart > 0 ? arrayList[GroupStart - 1] : null;

							// A group not preceded by a function placeholder is plain grouping.
							// For example, [x, +, (, y, )] with GroupStart 2 and GroupEnd 4
							// becomes the three items [x, +, expression(y)].
							if (GroupStart == 0 || (o is UnaryFunction == false && o is BinaryFunction == false && o is TertiaryFunction == false))
							{
								subList = new object[GroupEnd - GroupStart - 1];
								arrayList.CopyTo(GroupStart + 1, subList, 0, GroupEnd - GroupStart - 1);

								subExp = Helper.ParseSubExpression(subList);

								newList = new object[arrayList.Count - (GroupEnd - GroupStart)];
								arrayList.CopyTo(0, newList, 0, GroupStart);
								newList[GroupStart] = subExp;
								arrayList.CopyTo(GroupEnd + 1, newList, GroupStart + 1, arrayList.Count - GroupEnd - 1);
								arrayList = new ArrayList(newList);
								i = arrayList.Count - 1;
								break;
							}
							else if (o is UnaryFunction)
							{
								// The placeholder and the group are replaced by one function built
								// from the placeholder's name and the parsed argument. For [f, (,
								// x, )], GroupStart is 1 and GroupEnd is 3, so the new list has 4
								// - 2 - 1 = 1 item.
								subList = new object[GroupEnd - GroupStart - 1];
								arrayList.CopyTo(GroupStart + 1, subList, 0, GroupEnd - GroupStart - 1);
								
								subExp = Helper.ParseSubExpression(subList);
								object fn;
								// o.ToString() gives the function's identifier, which is why each
								// function class overrides ToString.
								Helper.GetUnaryFunction(o.ToString(), subExp, out fn);
								subExp = fn as SimpleExpression;

								newList = new object[arrayList.Count - (GroupEnd - GroupStart) - 1];
								arrayList.CopyTo(0, newList, 0, GroupStart - 1);
								newList[GroupStart - 1] = subExp;
								arrayList.CopyTo(GroupEnd + 1, newList, GroupStart, arrayList.Count - GroupEnd - 1);
								arrayList = new ArrayList(newList);
								i = arrayList.Count - 1;
								break;
							}
							else if (o is BinaryFunction)
							{
								// The first comma in the group splits it into two arguments; later
								// commas stay inside the second argument.
								int paramIndex = 0;
								for (int h = GroupStart + 1 ; h < GroupEnd; h++)
								{
									if (arrayList[h].GetType() == typeof(Comma))
									{
										paramIndex = h;
										break;
									}
								}
								subList = new object[paramIndex - GroupStart - 1];
								arrayList.CopyTo(GroupStart + 1, subList, 0, paramIndex - GroupStart - 1);
								subExp1 = Helper.ParseSubExpression(subList);

								subList = new object[GroupEnd - paramIndex - 1];
								arrayList.CopyTo(paramIndex + 1, subList, 0, GroupEnd - paramIndex - 1);
								subExp2 = Helper.ParseSubExpression(subList);

								object fn;
								Helper.GetBinaryFunction(o.ToString(), subExp1, subExp2, out fn);
								subExp = fn as SimpleExpression;

								newList = new object[arrayList.Count - (GroupEnd - GroupStart) - 1];
								arrayList.CopyTo(0, newList, 0, GroupStart - 1);
								newList[GroupStart - 1] = subExp;
								arrayList.CopyTo(GroupEnd + 1, newList, GroupStart, arrayList.Count - GroupEnd - 1);
								arrayList = new ArrayList(newList);
								i = arrayList.Count - 1;
								break;
							}
							else if (o is TertiaryFunction)
							{
								// The first two commas split the group into three arguments;
								// anything after the second comma belongs to the third.
								int firstComma = 0;
								int secondComma = 0;
								for (int x = GroupStart + 1; x < GroupEnd; x++)
								{
									if (arrayList[x].GetType() == typeof(Comma))
									{
										if (firstComma == 0)
										{
											firstComma = x;
										}
										else // secondComma == 0
										{
											secondComma = x;
											break;
										}
									}
								}
								subList = new object[firstComma - GroupStart - 1];
								arrayList.CopyTo(GroupStart + 1, subList, 0, firstComma - GroupStart - 1);
								subExp1 = Helper.ParseSubExpression(subList);

								subList = new object[secondComma - firstComma - 1];
								arrayList.CopyTo(firstComma + 1, subList, 0, secondComma - firstComma - 1);
								subExp2 = Helper.ParseSubExpression(subList);

								subList = new object[GroupEnd - secondComma - 1];
								arrayList.CopyTo(secondComma + 1, subList, 0, GroupEnd - secondComma - 1);
								subExp3 = Helper.ParseSubExpression(subList);

								object fn;
								Helper.GetTertiaryFunction(o.ToString(), subExp1, subExp2, subExp3, out fn);
								subExp = fn as SimpleExpression;

								newList = new object[arrayList.Count - (GroupEnd - GroupStart) - 1];
								arrayList.CopyTo(0, newList, 0, GroupStart - 1);
								newList[GroupStart - 1] = subExp;
								arrayList.CopyTo(GroupEnd + 1, newList, GroupStart, arrayList.Count - GroupEnd - 1);
								arrayList = new ArrayList(newList);
								i = arrayList.Count - 1;
								break;
							}
						}
						else
						{
							j++;
							// Check for missing closing parathensis when numbers have a 0 decimal point and are written as 1. instead of 1
							if (j == arrayList.Count)
								throw new InvalidTextException("", ")", "missing closing parenthesis");
						}
						
					}
				}
				else
				{
					i = i - 1;
				}
			}
			objList = new object[arrayList.Count];
			arrayList.CopyTo(objList);
			return Helper.ParseSubExpression(objList);
		}

		
		/// <summary>
		/// Splits text into pieces. Each separator character becomes its own one-character piece,
		/// the text between separators becomes one piece, and a {{...}} span becomes one piece with
		/// its braces removed, so "{{a b}}" gives "a b". For "x&lt;=5" with '&lt;' and '=' as
		/// separators, the pieces are "x", "&lt;", "=", "5".
		/// </summary>
		public static string[] GetStringConstituents(string text, char[] separators, bool trim)
		{
			List<string> result = new List<string>();
			int start = 0;
			int end = 0;
			int opend = 0;
			int closend = -1;
			int length = 0;
			string s = text;
			while (start >= 0 && end < s.Length)
			{
				length = 0;
				opend = s.IndexOfAny(separators, end);
				bool fieldSeparatorFound = false;
				// A {{ before the next separator takes precedence. Without a matching }}, its
				// first brace is still split off as a one-character piece.
				int fieldSeparatorOpen = s.IndexOf("{{", end);
				if (fieldSeparatorOpen > -1)
				{
					//Make sure it is the start of {{ Expression and is not a separator
					if (fieldSeparatorOpen < opend || opend == -1)
					{
						opend = fieldSeparatorOpen;
						int fieldSeparatorClose = s.IndexOf("}}", fieldSeparatorOpen);
						if (fieldSeparatorClose > -1)
						{
							fieldSeparatorClose += 2;
							closend = fieldSeparatorClose;
							opend = fieldSeparatorOpen;
							length = fieldSeparatorClose - opend;
							fieldSeparatorFound = true;
						}
					}
				}
				if (fieldSeparatorFound)
				{
					string fieldExpression = s.Substring(opend, length);
					fieldExpression = fieldExpression.Replace("{{", null);
					fieldExpression = fieldExpression.Replace("}}", null);
					result.Add(fieldExpression);
					end = closend;
					closend = -1;
				}
				else
				{
					text = text.Trim(); 	// Trim so that no blanks in front of ,-signs this is for example  SubTract(91.25, 180 - 90.0) 
					text = text.Replace("  ", " ");	//Replaces the inner empty space created by ", " with a single space

					s = text;

					// closend is reset to -1 after each {{...}} piece, so this branch is taken on
					// every pass. When no separator remains, opend is -1 and the rest of the text
					// becomes the last piece.
					if (opend < closend && opend != -1 || closend == -1)
					{
						start = opend;
						length = 1;
					}
					else if (closend < opend && closend != -1 || opend == -1)
					{
						start = closend;
					}
					else
					{
						start = -1;
					}

					if (start >= 0)
					{
						// A separator right at end adds only the separator, so two adjacent
						// separators give two pieces and no empty piece between them.
						if (start == end)
						{
							result.Add(s.Substring(start, length));
						}
						else
						{
							result.Add(s.Substring(end, start - end));
							result.Add(s.Substring(start, length));
						}
						end = start + length;
					}
					else
						result.Add(s.Substring(end));
				}
			}

			// Walking backward lets RemoveAt drop blank pieces without skipping the next one.
			// Blanks are removed even when trim is false.
			for (int i = result.Count - 1; i >= 0; i--)
			{
				if (trim)
					result[i] = result[i].Trim();
				if (result[i].Trim() == string.Empty)
					result.RemoveAt(i);
			}
			return result.ToArray();
		}
		

		/// <summary>
		/// Walks pairs from the right and merges two adjacent one-character separator pieces when
		/// the helper knows their concatenation as an operator, so "&lt;" and "=" become "&lt;=".
		/// Because it scans right to left, "&lt;", "&gt;", "=" merges "&gt;=" first and leaves
		/// "&lt;" alone.
		/// </summary>
		private static string[] CombineKnownConstituents(string[] constituents, char[] separators)
		{
			List<string> list = new List<string>(constituents);
			for (int i = list.Count - 2; i >= 0; i--)
			{
				string s1 = list[i];
				string s2 = list[i + 1];
				if (s1.Length == 1 && s1.Length == s2.Length && s1.IndexOfAny(separators) != -1 && s2.IndexOfAny(separators) != -1)
				{
					string s3 = s1 + s2;
					object o;
					if (Helper.GetOperator(s3, out o))
					{
						list[i] = s3;
						list.RemoveAt(i + 1);
					}
				}
			}
			return list.ToArray();
		}

		private static int GetBooleanOperatorIndex(string text, ref int length, int prevPos)
		{
			int i = -1;
			int index = -1;
			string[] operators = new string[] { "and", "or" };

			for (int j = 0; j < operators.Length; j++)
			{
				i = text.IndexOf(operators[j], prevPos);
				if (i > index)
				{
					index = i;
					length = operators[j].Length;
				}
			}
			return index;
		}

		//
		// Methods to write trace log
		// 
		private static StringBuilder traceLog = new StringBuilder();
		public static StringBuilder TraceLog { get { return traceLog; } }

		/// <summary>
		/// Writes whatever the log holds through FinalizeTraceLog, then empties it for a new run.
		/// </summary>
		public static void InitializeTraceLog()
		{
			if (traceLog != null) FinalizeTraceLog();
			traceLog.Remove(0, traceLog.Length);
		}
		/// <summary>
		/// Hands the whole log text to FileWriter as trace content named Framing.log.
		/// </summary>
		public static void FinalizeTraceLog()
		{
			FileWriter.Write(FileWriter.ContentType.Trace, "Framing.log", traceLog.ToString());
		}

		/// <summary>
		/// Scans left to right for a delimited span, delimiters included, that contains
		/// currentLocation. For "a{{b}}c" with {{ and }} and currentLocation 3, the span runs from
		/// 1 to 5, so location is 1 and length is 4 - 1 + 2 = 5. An unclosed start delimiter ends
		/// the search with false.
		/// </summary>
		public static bool HighlightExpressionToken(string expressionText, string startDelimiter, string endDelimiter, int currentLocation, out int location, out int expressionLength)
		{
			bool foundToken = false;
			int tokenStart = location = expressionLength = 0;
			int tokenEndLength = endDelimiter.Length;

			while ((tokenStart = expressionText.IndexOf(startDelimiter, tokenStart)) != -1)
			{
				int tokenEnd = expressionText.IndexOf(endDelimiter, tokenStart);
				if (tokenEnd != -1)
				{
					if ((currentLocation >= tokenStart) && (currentLocation <= tokenEnd + tokenEndLength - 1))
					{
						location = tokenStart;
						expressionLength = tokenEnd - tokenStart + tokenEndLength;
						foundToken = true;
						break;
					}
					else
						tokenStart = tokenEnd + tokenEndLength;
				}
				else
				{
					foundToken = false;
					break;
				}
			}
			return foundToken;
		}

		/// <summary>
		/// Drops what the parser holds from the last evaluation: the named items and the runtime
		/// items. Every caller fills them again before it parses, so nothing left from an earlier
		/// framing set is looked up by the next parse (as the managers clear both at a command's end).
		/// </summary>
		public static void ClearCache()
		{
			items.Clear();
			runtimeItems.Clear();
		}
	}
}
