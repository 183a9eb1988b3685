/*
 * Pairs a report parameter's name with its Guid, kept as the Guid's default hyphenated text so
 * that Id returns a string.
 */
using System;

namespace LormeNix.Management.Reporting.Entities
{
    public class ReportParameterData
    {
        private string _id;
        private string _name;

        public ReportParameterData(Guid id, string name)
        {
            _id = id.ToString();
            _name = name;
        }

        public string Id { get { return _id; } }
        public string Name { get { return _name; } }
    }
}
