/*
 * A serializable record that pairs a fastener name and numeric ID with a list of sheathing
 * material names. The parameterless constructor leaves the name null and the ID zero.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Production.Output.WUP.Utilities
{
    [Serializable]
    public class FastenerInfo
    {
        private string _name = null;
        private int _id = 0;
        /// <summary>
        /// Starts as an empty list, so a default instance can be appended to at once. The setter
        /// can still replace it.
        /// </summary>
        private List<string> _sheathingMaterials = new List<string>();

        public FastenerInfo()
        {
        }

        public FastenerInfo(string name, int id)
        {
            _name = name;
            _id = id;
        }

        public string Name { get => _name; set => _name = value; }
        public int ID { get => _id; set => _id = value; }
        public List<string> SheathingMaterials { get => _sheathingMaterials; set => _sheathingMaterials = value; }
    }
}
