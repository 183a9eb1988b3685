/*
 * Carries a packaged subreport's id, name, description and template string, all set once by the
 * constructor. Only Id is public. Name, description and template are internal, so they can be read
 * only inside this assembly.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.Packaging
{
    public class PackagedSubreportDefinition
    {
        private Guid _id;
        private string _name;
        private string _description;
        private string _template;

        public PackagedSubreportDefinition(Guid id, string name, string description, string template)
        {
            _id = id;
            _name = name;
            _description = description;
            _template = template;
        }

        public Guid Id
        {
            get { return _id; }
        }

        internal string Name
        {
            get { return _name; }
        }

        internal string Description
        {
            get { return _description; }
        }

        internal string Template
        {
            get { return _template; }
        }
    }
}
