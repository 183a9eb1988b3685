/*
 * Serializable pair of reference and name; no change notification, and nulls are kept as given.
 */
using System;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    public class Truss_Item
    {
        public string Reference { get; set; }

        public string Name { get; set; }

        public Truss_Item(string reference, string name)
        {
            Reference = reference;
            Name = name;
        }
    }
}
