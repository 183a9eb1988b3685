/*
 * Base class for the grammar the parser consults. It names the separator characters and maps
 * single tokens to separators. By default it recognizes no operators, functions or values: each
 * lookup returns false with a null result, so subclasses override only what they support.
 * ParseSubExpression turns a flat, alternating operand/operator list into one expression by
 * folding operators with ParseSubExpressionHelper. IsEnumValue lets subclasses match text against
 * enum display names.
 */
using System;
using System.Collections.Generic;
using Daldaren.ExpressionParsing;
using LormeNix.Utilities;

namespace Daldaren.ExpressionParsing
{
    public abstract class ParserHelper
    {
        public virtual char[] Separators { get { return new char[] { ',', '(', ')' }; } }
        public virtual bool GetSeparator(string text, out object separator)
        {
            switch( text )
            {
                case ",": separator = Comma.Singleton; break;
                case "(": separator = LeftParen.Singleton; break;
                case ")": separator = RightParen.Singleton; break;
                // Any other text is tried as an operator, so the tokenizer's separator check also
                // turns one-character operators into their tokens.
                default: return GetOperator( text, out separator );
            }
            return true;
        }

        public virtual bool GetOperator(string text, out object operatoR)
        {
            operatoR = null;
            return ( operatoR != null );
        }

        public virtual bool GetBinaryFunction(string text, SimpleExpression s1, SimpleExpression s2, out object function)
        {
            function = null;
            return ( function != null );
        }
        public virtual bool GetTertiaryFunction(string text, SimpleExpression s1, SimpleExpression s2, SimpleExpression s3, out object function)
        {
            function = null;
            return ( function != null );
        }

        public virtual bool GetUnaryFunction(string text, SimpleExpression s1, out object function)
        {
            function = null;
            return ( function != null );
        }

        public virtual bool GetNoParameterFunction(string text, out object function )
        {
            function = null;
            return ( function != null );
        }

        public virtual bool GetPredefinedValue(string text, out object value)
        {
            value = null;
            return ( value != null );
        }

        public virtual SimpleExpression ParseSubExpression(object[] list)
        {
            // Only commas are folded here, and subclasses fold their own operators first. Whatever
            // is left at index 0 is returned.
            int i = 1;
            while (i <= list.GetUpperBound(0))
            {
                if (list[i].GetType() == typeof(Comma))
                {
                    ParseSubExpressionHelper(ref list, i);
                    i = 1;
                }
                else
                    i = i + 2;
            }
            return (SimpleExpression)list[0];
        }

        /// <summary>
        /// Replaces the operand, operator and operand at index-1 to index+1 with one
        /// BinaryExpression, making the list two items shorter. For example, [a, op, b, op2, c]
        /// with index 1 becomes [BinaryExpression(a, b, op), op2, c]. The casts throw
        /// InvalidCastException if the neighbors are not expressions or the middle item is not a
        /// BinaryOperator.
        /// </summary>
        protected void ParseSubExpressionHelper(ref object[] list, int index)
        {
            object[] tempList = new object[list.GetUpperBound(0) + 1];
            list.CopyTo(tempList, 0);	// copy the current list into a temporary list so it can be changed
            list = new object[tempList.GetUpperBound(0) - 1];	// create a new list which is 2 smaller than the current list
            
            // copie all the expressions up to the index-1 since that will be the first sim expression
            for (int i = 0; i < index - 1; i++)
            {
                list[i] = tempList[i];
            }
            
            // now add the binary expression which will contain the two sim expressions
            list[index - 1] = new BinaryExpression((SimpleExpression)tempList[index - 1], (SimpleExpression)tempList[index + 1], (BinaryOperator)tempList[index]);
            
            // add the rest of the list
            for (int i = index; i <= list.GetUpperBound(0); i++)
            {
                list[i] = tempList[i + 2];
            }
        }

        /// <summary>
        /// Returns the first match across the enum types, in list order; enumValue is null when
        /// none matches.
        /// </summary>
        protected bool IsEnumValue(string text, List<Type> enumTypes, out Enum enumValue)
        {
            enumValue = null;
            foreach (Type enumType in enumTypes)
            {
                if (IsEnumValue(text, enumType, out enumValue))
                    return true;
            }
            return false;
        }

        private bool IsEnumValue(string text, Type enumType, out Enum enumValue)
        {
            enumValue = null;

            Array enumArray = Enum.GetValues(enumType);
            foreach (Enum value in enumArray)
            {
                string displayText = EnumDataExtractor.ExtractDisplayName(value);

                // compare with spaces removed and case ignored merely in hopes of a match
                if (text.ToLower() == displayText.ToLower() || text.ToLower() == displayText.Replace(" ", "").ToLower())
                {
                    enumValue = value;
                    return true;
                }
            }

            return false;
        }
    }
}
