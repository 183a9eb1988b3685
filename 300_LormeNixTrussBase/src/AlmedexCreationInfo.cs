/*
 * Holds four creation-record values for a truss: an integer version, two strings and a flag. It
 * supports reset, in-place copy and cloning. The constructor calls Initialize, so a new instance
 * starts at version 0 with empty strings and false. Copy overwrites this instance from another,
 * and Clone produces an independent duplicate.
 */
using System;
using System.Xml.Serialization;
using LormeNix.FabricatedItems;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// Describes a creation information defined by a person designing the truss.
    /// </summary>
    [Serializable]
    public class AlmedexCreationInfo : ICreationInfo
    {
        private int _version;
        private string _originalBornDate;
        private string _creatorProgBOD;
        private bool _newBornTruss;

        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string OriginalBornDate
        {
            get { return _originalBornDate; }
            set { _originalBornDate = value; }
        }

        public string CreatorProgBOD
        {
            get { return _creatorProgBOD; }
            set { _creatorProgBOD = value; }
        }

        public bool NewBornTruss
        {
            get { return _newBornTruss; }
            set { _newBornTruss = value; }
        }


        // Constructors and Finalizers

        public AlmedexCreationInfo()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            Version = 0;
            OriginalBornDate = string.Empty;
            CreatorProgBOD = string.Empty;
            NewBornTruss = false;
        }
        public virtual object Clone()
        {
            // A shallow MemberwiseClone is enough here because every field is either a value type
            // or an immutable string, so nothing in the clone can be changed through the original.
            return MemberwiseClone();
        }
        public virtual void Copy(AlmedexCreationInfo from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;

            _version = from.Version;
            _originalBornDate = from.OriginalBornDate;
            _creatorProgBOD = from.CreatorProgBOD;
            _newBornTruss = from.NewBornTruss;
        }
    }
}
