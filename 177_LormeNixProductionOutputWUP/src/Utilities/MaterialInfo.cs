/*
 * A serializable pair of a material name and an integer index, both left at their defaults until
 * set.
 */
using System;

namespace LormeNix.Production.Output.WUP.Utilities
{
    [Serializable]
    public class MaterialInfo
    {
        private string _name;
        private int _index;

        public string Name { get => _name; set => _name = value; }
        public int Index { get => _index; set => _index = value; }
    }
}
