/*
 * Holds a job's name, a directory and a property collection fixed at construction. The names are
 * stored non-null. CopyFrom updates this instance in place: it copies the strings and asks the
 * existing collection to copy from the source's collection.
 */
using System;
using LormeNix.TransferCenter.SharedTypes.MetaData;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    public sealed class JobInfo : Observable
    {
        private string _name;
        private string _directory;
        /// <summary>
        /// Set once in the constructor after a null check; CopyFrom copies into this collection
        /// rather than replacing it.
        /// </summary>
        private readonly PropertyCollection _properties;

        public JobInfo(PropertyCollection properties)
        {
            if (properties == null)
                throw new ArgumentNullException("properties");

            _properties = properties;
        }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value ?? string.Empty); }
        }

        public string Directory
        {
            get { return _directory; }
            set { Set(ref _directory, value ?? string.Empty); }
        }

        public PropertyCollection Properties
        {
            get { return _properties; }
        }

        protected override void Init()
        {
            base.Init();

            Name = null;
            Directory = null;
        }

        /// <summary>
        /// Throws on a null source. The reference check skips the work when an instance is asked to
        /// copy from itself.
        /// </summary>
        public void CopyFrom(JobInfo copy)
        {
            if (copy == null)
                throw new ArgumentNullException("copy");

            if (this != copy)
            {
                Name = copy.Name;
                Directory = copy.Directory;
                Properties.CopyFrom(copy.Properties);
            }
        }
    }
}
