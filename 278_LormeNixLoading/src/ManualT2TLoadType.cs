/*
 * Names the kind of a manual load. A library kind carries the library name given to its
 * constructor, and a user kind carries no name. The abstract base bases equality and hashing on
 * Name alone, so two instances of either kind are equal whenever their names match. Copy returns a
 * new instance of the same kind with the same name.
 */
using System;
using System.Xml.Serialization;

namespace LormeNix.Loading
{
    [Serializable]
    public class LibraryManualLoadType : ManualLoadType
    {
        private string _libraryName;

        public LibraryManualLoadType(string libraryName) { _libraryName = libraryName; }

        public override ManualLoadType Copy()
        {
            return new LibraryManualLoadType(_libraryName);
        }

        public override string Name
        {
            get { return _libraryName; }
        }
    }

    [Serializable]
    public class UserManualLoadType : ManualLoadType
    {
        public UserManualLoadType() : base() { }

        public override ManualLoadType Copy()
        {
            return new UserManualLoadType();
        }

        public override string Name
        {
            get { return string.Empty; }
        }
    }

    [Serializable]
    public abstract class ManualLoadType
    {
        protected ManualLoadType() {}

        public abstract ManualLoadType Copy();

        public abstract string Name { get; }

        /// <summary>
        /// Any non-ManualLoadType argument, or null, gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            ManualLoadType otherLoad = obj as ManualLoadType;
            if (otherLoad == null)
            {
                return false;
            }

            return this.Name.Equals(otherLoad.Name);
        }
        public override int GetHashCode()
        {
            return this.Name.GetHashCode();
        }
    }
}
