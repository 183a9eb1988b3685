/*
 * Holds a job name and description in private fields; the Serializable mark lets runtime
 * serializers copy those fields.
 */
using System;

namespace LormeNix.TransferCenter.Integration
{
    [Serializable]
    public sealed class JobSpecifications
    {
        private string _name;
        private string _description;

        public string Name { get { return _name; } set { _name = value; } }

        public string Description { get { return _description; } set { _description = value; } }
    }
}
