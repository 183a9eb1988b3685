/*
 * Wraps a plain list of strings with a success flag and a list of untyped messages.
 */
using System.Collections.Generic;

namespace LormeNix.Common.TalmeRaAPIAccess
{
    internal class TypeReturnObject
    {
        public List<string> ReturnObject { get; set; }
        public bool Success { get; set; }
        public List<object> Messages { get; set; }
    }
}
