/*
 * Abstract base for a truss's cutting data: heel details, a stub-data object whose type the
 * subclass chooses, and an optional variable collection, with the attic and stud-spacing values
 * left to subclasses. Initialize, run by the constructor, creates a fresh heel and stub and clears
 * the variables. Copy and Clone both duplicate the nested objects instead of sharing them, so an
 * instance can be edited without affecting its source.
 */
using System;
using System.Xml.Serialization;
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Pieces;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// Describes a cutting information defined by a person designing the truss.
    /// </summary>
    [Serializable]
    public abstract class AlmedexCuttingInformation<TStubData> : ICuttingInformation
        where TStubData : StubData, new()
    {
        private HeelInfo _heelInfo;
        private TStubData _stubData;
        private VariableCollection _variables;

        public abstract double AtticRoomWidth { get; set; }

        public abstract double AtticRoomHeight { get; set; }

        public abstract double StudSpacing { get; set; }

        public HeelInfo HeelInfo
        {
            get { return _heelInfo; }
            // Null assignments are ignored, so once Initialize has set a new HeelInfo the property
            // stays non-null; Copy depends on that when it calls HeelInfo.Copy without a check.
            set
            {
                if (value != null)
                    _heelInfo = value;
            }
        }

        public TStubData StubData
        {
            get { return _stubData; }
            set { _stubData = value; }
        }

        public VariableCollection Variables
        {
            get { return _variables; }
            set { _variables = value; }
        }

        // Constructors and Finalizers

        public AlmedexCuttingInformation()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            HeelInfo = new HeelInfo();
            StubData = new TStubData();
            Variables = null;
        }
        public virtual void Copy(AlmedexCuttingInformation<TStubData> from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;

            HeelInfo.Copy(from.HeelInfo);
            // Stub data and variables follow the same three cases: a null source makes the target
            // null, a null target receives a clone of the source, and otherwise the existing
            // object is updated in place.
            if (from.StubData == null)
            {
                StubData = null;
            }
            else if (StubData == null)
            {
                StubData = (TStubData)from.StubData.Clone();
            }
            else
            {
                StubData.Copy(from.StubData);
            }

            if (from.Variables == null)
            {
                Variables = null;
            }
            else if (Variables == null)
            {
                Variables = (VariableCollection)from.Variables.Clone();
            }
            else
            {
                Variables.Copy(from.Variables);
            }
        }

        IStubData ICuttingInformation.StubData => StubData;

        public virtual object Clone()
        {
            // MemberwiseClone alone would leave the nested objects shared with the original, so
            // each one is replaced below by its own clone.
            var clone = (AlmedexCuttingInformation<TStubData>)MemberwiseClone();
            clone.Variables = Variables == null ? null : (VariableCollection)Variables.Clone();
            clone.HeelInfo = HeelInfo == null ? null : (HeelInfo)HeelInfo.Clone();
            clone.StubData = StubData == null ? default(TStubData) : (TStubData)StubData.Clone();
            return clone;
        }
    }
}
