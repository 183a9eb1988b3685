using System;
using System.Collections.Generic;


namespace RallaVia
{
    /// <summary>
    /// This class is used for providing preliminary understanding about whether we can do a design with this RallaVia library and,
    /// if not, why not.
    /// </summary>
    internal class BCContract
    {


        /// <summary>
        /// Thrown as NotImplementedException so GetContractFailureNote shows the text as a design
        /// restriction.
        /// </summary>
        internal static void Requires(bool condition, string text)
        {
            if (!condition) throw new NotImplementedException(text);
        }



        /// <summary>
        /// True for an empty collection. Stops at the first item that fails.
        /// </summary>
        internal static bool ForAll<T>(IEnumerable<T> collection, Predicate<T> predicate)
        {
            foreach (T item in collection) { 
                if (!predicate(item))
                {
                    return false;
                }
            }
            return true;
        }

    }
}
