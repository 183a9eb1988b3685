/*
 * Parses a textual condition expression into two parallel lists: one of tokens and one of the
 * Guids of the named conditions. The Guid list holds one entry per Condition token, in the same
 * order. DataEquals compares both lists. ParameterisedExpression later zips them back into a queue
 * of ConditionExpressionParameter values, giving Guid.Empty to every non-condition token. A
 * mismatch between the number of Condition tokens and the number of ids makes that queue come back
 * empty.
 */
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.XmlDatabase;
using System;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// Defines the <see cref="HangerConditionExpression"/> as a collection of tokens and collection of <see cref="Guid"/> matching identifiers.
    /// </summary>
    public class HangerConditionExpression : XmlDatabaseObject
    {
        #region Properties

        /// <summary>
        /// A collection of condition expression tokens.
        /// </summary>
        public List<ConditionToken> ConditionTokenList { get; set; }

        /// <summary>
        /// A collection of condition expression Identifiers that match the list of tokens.
        /// </summary>
        public List<Guid> ConditionIdList { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for <see cref="HangerConditionExpression"/> class.
        /// </summary>
        public HangerConditionExpression()
        {
            ConditionTokenList = new List<ConditionToken>();
            ConditionIdList = new List<Guid>();
        }

        /// <summary>
        /// Splits the expression on '+' and '-'. Each piece between separators is looked up as a
        /// condition name. Unknown names are reported through conditionNames, which may be null,
        /// and are dropped from the token stream together with one preceding separator token.
        /// </summary>
        internal HangerConditionExpression(string expression, Hashtable condtitionNameLookupTable, List<string> conditionNames)
            : this()
        {
            // Throws even when the expression itself is null or empty, so callers must always
            // supply a lookup table.
            if (condtitionNameLookupTable == null)
            {
                throw new ArgumentNullException("condtitionNameLookupTable");
            }

            // A null or empty expression leaves both lists empty.
            if (expression != null && expression.Length > 0)
            {
                char[] splitCharArray = new char[] { '+', '-' };
                int startIdx = 0;
                int endIdx = expression.IndexOfAny(splitCharArray);
                while (endIdx >= 0)
                {
                    string conditionName = expression.Substring(startIdx, endIdx - startIdx);
                    // The lookup uses the lower-cased name, so table keys must be stored in lower
                    // case for a match.
                    if (conditionName.Length > 0 && condtitionNameLookupTable.ContainsKey(conditionName.ToLower()))
                    {
                        ConditionTokenList.Add(ConditionToken.Condition);
                        ConditionIdList.Add((Guid)condtitionNameLookupTable[conditionName.ToLower()]);
                    }
                    else
                    {
                        // Names are recorded with their original casing and only once. An empty
                        // piece, as between two adjacent separators, is recorded as an empty
                        // string.
                        if (conditionNames != null && !conditionNames.Contains(conditionName))
                        {
                            conditionNames.Add(conditionName);
                        }
                        // Removes a trailing separator token so that no separator is left pointing
                        // at a discarded name. For "a+x+b" with x unknown, the list goes
                        // [Condition, LeftParenthesis], then [Condition], and finally ends as
                        // [Condition, LeftParenthesis, Condition].
                        if (ConditionTokenList.Count > 0 && ConditionTokenList[ConditionTokenList.Count - 1] != ConditionToken.Condition)
                        {
                            ConditionTokenList.RemoveAt(ConditionTokenList.Count - 1);
                        }
                    }

                    // A '+' separator is stored as LeftParenthesis and a '-' as RightParenthesis.
                    if (expression[endIdx] == '+')
                    {
                        ConditionTokenList.Add(ConditionToken.LeftParenthesis);
                    }
                    else if (expression[endIdx] == '-')
                    {
                        ConditionTokenList.Add(ConditionToken.RightParenthesis);
                    }

                    startIdx = endIdx + 1;
                    endIdx = expression.IndexOfAny(splitCharArray, startIdx);
                }

                // A whole expression without separators is always taken as a single condition name
                if (endIdx == -1 && (startIdx == 0 || startIdx < expression.Length))
                {
                    // endIdx is always -1 after the loop, so this block handles the text after the
                    // last separator, or the whole string when there is none. When the expression
                    // ends with a separator, startIdx equals its length and nothing is added.
                    string conditionName = expression.Substring(startIdx, expression.Length - startIdx);
                    if (conditionName.Length > 0 && condtitionNameLookupTable.ContainsKey(conditionName.ToLower()))
                    {
                        ConditionTokenList.Add(ConditionToken.Condition);
                        ConditionIdList.Add((Guid)condtitionNameLookupTable[conditionName.ToLower()]);
                    }
                    else
                    {
                        if (conditionNames != null && !conditionNames.Contains(conditionName))
                        {
                            conditionNames.Add(conditionName);
                        }
                        if (ConditionTokenList.Count > 0 && ConditionTokenList[ConditionTokenList.Count - 1] != ConditionToken.Condition)
                        {
                            ConditionTokenList.RemoveAt(ConditionTokenList.Count - 1);
                        }
                    }
                }

                // Trims at most one non-condition token from each end. For "x+a" with x unknown,
                // the list is [LeftParenthesis, Condition] before the trim and [Condition] after
                // it.
                if (ConditionTokenList.Count > 0)
                {
                    if (ConditionTokenList[0] != ConditionToken.Condition)
                    {
                        ConditionTokenList.RemoveAt(0);
                    }
                    if (ConditionTokenList.Count > 0 && ConditionTokenList[ConditionTokenList.Count - 1] != ConditionToken.Condition)
                    {
                        ConditionTokenList.RemoveAt(ConditionTokenList.Count - 1);
                    }
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the two objects are the same, field-by-field.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool DataEquals(object obj)
        {
            if (this == null || obj == null)
            {
                return false;
            }

            if (this.GetType() != obj.GetType())
            {
                return false;
            }
            HangerConditionExpression condition = (HangerConditionExpression)obj;

            // Equal only when both the token list and the id list match. The runtime types must
            // also be identical, so a subclass never equals a base instance.
            if (CollectionComparer.ListEquals(ConditionTokenList, condition.ConditionTokenList) && CollectionComparer.ListEquals(ConditionIdList, condition.ConditionIdList))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Constructs a <see cref="Queue{HangerConditionExpressionParameter}"/> of parameters from this condition expression using its token and identifiers lists.
        /// </summary>
        /// <returns></returns>
        internal Queue<ConditionExpressionParameter> ParameterisedExpression()
        {
            // index walks ConditionIdList and advances only on Condition tokens. Extra ids beyond
            // the last Condition token are ignored.
            Queue<ConditionExpressionParameter> conditionParameterQueue = new Queue<ConditionExpressionParameter>();
            int index = 0;

            // For each token in the token list	
            foreach (ConditionToken token in ConditionTokenList)
            {
                try
                {
                    // If this is a condition token, also take the id from the id list
                    if (token == ConditionToken.Condition)
                    {
                        conditionParameterQueue.Enqueue(new ConditionExpressionParameter(token, ConditionIdList[index]));
                        index++;
                    }
                    else
                    {
                        conditionParameterQueue.Enqueue(new ConditionExpressionParameter(token, Guid.Empty));
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                    // Running out of ids raises ArgumentOutOfRangeException from the list indexer.
                    // Any partial result is then discarded and an empty queue returned.
                    conditionParameterQueue.Clear();
                    break;
                }
            }
            return conditionParameterQueue;
        }

        #endregion
    }
}
