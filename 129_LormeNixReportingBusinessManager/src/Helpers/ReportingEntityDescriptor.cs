using System;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
    /// <summary>
    /// Class to return the identifier, type and display name of a Reporting Entity, based solely on its identifier and type.
    /// </summary>
    public class ReportingEntityDescriptor
    {
        private Guid _id;
        private Type _type;
        private string _name;

        public Guid Id
        {
            get { return _id; }
        }

        public Type Type
        {
            get { return _type; }
        }

        public string Name
        {
            get { return _name; }
        }

        public ReportingEntityDescriptor(Guid id, Type type, string name)
        {
            _id = id;
            _type = type;
            _name = name;
        }

        public ReportingEntityDescriptor(Guid id, Type type)
            : this(id, type, string.Empty)
        {
        }

        /// <summary>
        /// The Id part is left out for Guid.Empty and the Name part for a null or empty name. For
        /// example, a ReportBlock with no name gives "ReportBlock -&gt; Id: " followed by its
        /// identifier.
        /// </summary>
        public override string ToString()
        {
            var namePart = string.IsNullOrEmpty(_name) ? string.Empty : " Name: " + _name;
            var idPart = _id != Guid.Empty ? " Id: " + _id : string.Empty;
            return _type.Name + " ->" + idPart + namePart;
        }
    }
}
