using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
    /// <summary>
    /// Identifies an object in the database
    /// </summary>
    public struct SqlIdentifier : IComparable<SqlIdentifier>
    {
        /// <summary>
        /// A default-constructed instance leaves both fields null, so Identifer yields "[].[]" and
        /// Key "[].[]" rather than throwing.
        /// </summary>
        private string _namespace;
        private string _objectName;

        /// <summary>
        /// Gets or sets the namespace of the object.
        /// </summary>
        public string Namespace
        {
            get { return _namespace; }
            set { _namespace = value; }
        }

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        public string ObjectName
        {
            get { return _objectName; }
            set { _objectName = value; }
        }

        /// <summary>
        /// Gets the identifier of the object.
        /// </summary>
        public string Identifer
        {
            // Names are wrapped in brackets as given, without escaping, so a name that itself
            // holds ']' produces text that does not round-trip through the string constructor.
            get { return string.Format("[{0}].[{1}]", _namespace, _objectName); }
        }

        /// <summary>
        /// Gets the hashkey of this object.
        /// </summary>
        public string Key
        {
            // Upper-cased with the invariant culture so that the key agrees with the
            // case-insensitive Equals; "[dbo].[Orders]" and "[DBO].[orders]" both give
            // "[DBO].[ORDERS]".
            get { return this.Identifer.ToUpperInvariant(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlIdentifier"/> struct.
        /// </summary>
        /// <param name="nameSpace">The name space.</param>
        /// <param name="objectName">Name of the object.</param>
        public SqlIdentifier(string nameSpace, string objectName)
        {
            // A blank or null namespace falls back to "dbo", so new SqlIdentifier(null, "T")
            // equals new SqlIdentifier("T").
            _namespace = string.IsNullOrWhiteSpace(nameSpace) ? "dbo" : nameSpace;
            if (string.IsNullOrWhiteSpace(objectName))
            {
                throw new ArgumentException("objectName");
            }

            _objectName = objectName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SqlIdentifier"/> struct.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public SqlIdentifier(string identifier)
        {
            _namespace = "dbo";
            _objectName = String.Empty;

            if (string.IsNullOrWhiteSpace(identifier))
            {
                throw new ArgumentException("identifier");
            }

            // Accepts "name", "ns.name", "[ns].[name]" or a mix; a three-part name such as
            // "db.ns.name" splits into three components and is rejected below with
            // FormatException.
            var components = SplitComponents(identifier.Trim());
            if (components.Length < 1 || components.Length > 2)
            {
                throw new FormatException();
            }
            // With one component the namespace keeps the "dbo" default set above.
            if (components.Length > 1)
            {
                _namespace = components[0];
                _objectName = components[1];
            }
            else
            {
                _objectName = components[0];
            }
        }

        /// <summary>
        /// Each pass leaves i on the '.' that follows a component, and the loop's own increment
        /// steps past it; reading stops at the first character after a component that is not a '.'.
        /// </summary>
        private static string[] SplitComponents(string identifier)
        {
            var parts = new List<string>(3);
            for (int i = 0; i < identifier.Length; i++)
            {
                string part = ExtractComponent(identifier, ref i);
                parts.Add(part);
                // Trailing text after a bracketed part that is not a '.', as in "[a]x", is
                // silently ignored rather than rejected.
                if (i >= identifier.Length || identifier[i] != '.')
                {
                    break;
                }
            }

            return parts.ToArray();
        }

        /// <summary>
        /// On return startIndex points just past the component: past the closing bracket, at a
        /// following '.', or at the end of the text.
        /// </summary>
        private static string ExtractComponent(string identifier, ref int startIndex)
        {
            // Leading whitespace is skipped; an input of only whitespace yields an empty
            // component, which the caller still counts.
            if (SkipWhiteSpaces(identifier, ref startIndex) && startIndex < identifier.Length)
            {
                string part;
                if (identifier[startIndex] == '[')
                {
                    startIndex += 1; // skip the opening bracket
                    int endBracket = identifier.IndexOf(']', startIndex);
                    // An unclosed bracket takes the rest of the text as the name, so "[abc" parses
                    // as "abc".
                    if (endBracket < 0)
                    {
                        part = identifier.Substring(startIndex);
                        startIndex = identifier.Length;
                    }
                    else
                    {
                        part = identifier.Substring(startIndex, endBracket - startIndex);
                        startIndex = endBracket + 1;
                    }

                    return part;
                }

                // Unbracketed parts end at the next '.', so a dot can only appear inside a name
                // when the name is bracketed.
                int endIndex = identifier.IndexOf('.', startIndex);
                if (endIndex < 0)
                {
                    part = identifier.Substring(startIndex);
                }
                else
                {
                    part = identifier.Substring(startIndex, endIndex - startIndex);
                    // startIndex is set to the '.' itself because ExtractComponent is called
                    // through a loop that adds one more; this skips the separator once.
                    startIndex = endIndex;
                }

                // When no '.' was found startIndex is unchanged here, so it still points at the
                // part's start; the caller then sees a non-'.' character and stops.
                SkipWhiteSpaces(identifier, ref startIndex);
                return part;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns true only when a non-whitespace character remains, leaving startIndex on it.
        /// </summary>
        private static bool SkipWhiteSpaces(string text, ref int startIndex)
        {
            if (text != null)
            {
                while (startIndex < text.Length)
                {
                    if (char.IsWhiteSpace(text[startIndex]))
                    {
                        startIndex++;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a string that represents the current SqlIdentifier.
        /// </summary>
        /// <returns>
        /// A string that represents the current SqlIdentifier.
        /// </returns>
        public override string ToString()
        {
            return this.Identifer;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Hashes the upper-cased key so that identifiers equal under the case-insensitive
            // comparison share a hash code.
            return this.Key.GetHashCode();
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with this instance.</param>
        /// <returns>
        /// true if the specified <see cref="object"/> is equal to this instance; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is SqlIdentifier)
            {
                SqlIdentifier rhs = (SqlIdentifier)obj;
                // Compares ordinally ignoring case, matching Key's invariant upper-casing; both
                // sides must agree for hashing to stay consistent.
                return string.Compare(_namespace, rhs._namespace, StringComparison.OrdinalIgnoreCase) == 0 && string.Compare(_objectName, rhs._objectName, StringComparison.OrdinalIgnoreCase) == 0;
            }

            return false;
        }

        /// <summary>
        /// Implements the == (equality) operator.
        /// </summary>
        /// <param name="lhs">The LHS.</param>
        /// <param name="rhs">The RHS.</param>
        /// <returns>true if they are equal, false otherwise</returns>
        public static bool operator ==(SqlIdentifier lhs, SqlIdentifier rhs)
        {
            return string.Compare(lhs._namespace, rhs._namespace, true) == 0 && string.Compare(lhs._objectName, rhs._objectName, true) == 0;
        }

        /// <summary>
        /// Implements the != (not equal) operator.
        /// </summary>
        /// <param name="lhs">The LHS.</param>
        /// <param name="rhs">The RHS.</param>
        /// <returns>true if they are not equal, false if they are equal</returns>
        public static bool operator !=(SqlIdentifier lhs, SqlIdentifier rhs)
        {
            return string.Compare(lhs._namespace, rhs._namespace, true) != 0 || string.Compare(lhs._objectName, rhs._objectName, true) != 0;
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <param name="rhs">An object to compare with this instance.</param>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. The return value has these meanings: Value Meaning Less than zero This instance precedes <paramref name="rhs"/> in the sort order.  Zero This instance occurs in the same position in the sort order as <paramref name="rhs"/>. Greater than zero This instance follows <paramref name="rhs"/> in the sort order.
        /// </returns>
        public int CompareTo(SqlIdentifier rhs)
        {
            // Orders by namespace first and then by object name, both case-insensitive.
            int result = string.Compare(_namespace, rhs._namespace, true);
            if (result == 0)
            {
                result = string.Compare(_objectName, rhs._objectName, true);
            }

            return result;
        }
    }
}
