/*
 * Describes one part entry in a scheme's PartTypes list: a part name, a cut flag and two text
 * values, each stored exactly as set. Nothing is validated, the strings start null and Cut starts
 * false.
 */
using System;

namespace LormeNix.PlugIn.Settings
{
    public class PartType
    {
        string _partName;
        bool _cut;
        /// <summary>
        /// Marking and Type are plain text, and no set of allowed values is defined here.
        /// </summary>
        string _marking;
        string _type;
        public string PartName
        {
            get
            {
                return _partName;
            }
            set
            {
                _partName = value;
            }
        }
        public bool Cut
        {
            get
            {
                return _cut;
            }
            set
            {
                _cut = value;
            }
        }
        public string Marking
        {
            get
            {
                return _marking;
            }
            set
            {
                _marking = value;
            }
        }
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
    }
}
