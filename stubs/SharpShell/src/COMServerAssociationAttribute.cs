// Stand-in for SharpShell's association attribute: it names the file types a shell extension
// serves (for example the class of the ".mmdl" extension), which registration reads.
using System;

namespace SharpShell.Attributes
{
    /// <summary>What the associations of a shell extension name.</summary>
    public enum AssociationType
    {
        /// <summary>The file class registered for each given extension.</summary>
        ClassOfExtension
    }

    /// <summary>The file types a shell extension serves.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class COMServerAssociationAttribute : Attribute
    {
        public COMServerAssociationAttribute(AssociationType associationType, params string[] associations)
        {
            AssociationType = associationType;
            Associations = associations;
        }

        public AssociationType AssociationType { get; }

        public string[] Associations { get; }
    }
}
