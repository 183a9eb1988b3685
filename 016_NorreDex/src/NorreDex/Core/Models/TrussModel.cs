/*
 * Holds a height, a b value and a load list. The constructor keeps the given list itself without
 * checks, so changes made to that list outside show through Loads.
 */
using System.Collections.Generic;

namespace NorreDex.Core.Models
{
    public class TrussModel
    {
        public TrussModel(ushort height, ushort b, List<TrussLoad> loads)
        {
            Height = height;
            this.b = b;
            Loads = loads;
        }

        public ushort Height { get; set; }
        public ushort b { get; set; }
        public List<TrussLoad> Loads { get; set; }
    }
}
