/*
 * Wraps a single string name, read and replaced internally through Nm and returned by ToString;
 * Clone makes a shallow memberwise copy.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.Core
{
    [Serializable]
    public class Name
    {
        string _name;

        internal Name(string name)
        {
            _name = name;
        }

        internal string Nm
        {
            get { return _name; }
            set { _name = value; }
        }

        public override string ToString()
        {
            return _name;
        }

        internal Name Clone()
        {
            return this.MemberwiseClone() as Name;
        }
    }
}
