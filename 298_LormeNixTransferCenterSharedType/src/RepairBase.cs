/*
 * A generic base for repair types. It holds the shared PdfPath and supplies typed equality,
 * hashing and copying, which subclasses extend by calling the base first.
 */
using System;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
    [Serializable]
    [DataContract]
    public abstract class RepairBase<T> : Observable, IRepair, IEquatable<T>, ICopyFrom<IRepair>
        where T : class, IRepair
    {
        private string _pdfPath;

        [DataMember]
        public string PdfPath
        {
            get { return _pdfPath; }
            set { Set(ref _pdfPath, value ?? string.Empty); }
        }

        public virtual bool Equals(T other)
        {
            return other != null
                 && PdfPath == other.PdfPath;
        }

        /// <summary>
        /// Sealed, so object equality in every subclass is routed to its typed Equals; anything
        /// that is not of type T compares unequal.
        /// </summary>
        public sealed override bool Equals(object obj)
        {
            return Equals(obj as T);
        }

        public override int GetHashCode()
        {
            return _pdfPath.GetHashCode();
        }

        /// <summary>
        /// Copies only when the source is the same concrete type T. For example, a StubRepair given
        /// a DamagedPlateRepair returns false and changes nothing, and a null source also returns
        /// false.
        /// </summary>
        bool ICopyFrom<IRepair>.CopyFrom(IRepair copy)
        {
            var another = copy as T;
            if (another != null)
            {
                CopyFrom(another);
                return true;
            }
            return false;
        }

        protected virtual void CopyFrom(T other)
        {
            PdfPath = other.PdfPath;
        }

        protected override void Init()
        {
            base.Init();
            PdfPath = null;
        }
    }
}
