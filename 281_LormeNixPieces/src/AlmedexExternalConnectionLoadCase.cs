using System;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.Defaults.Interfaces;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Pieces
{
    /// <summary>
    /// Generic load case that can be imported with a framing truss class.
    /// </summary>
    [Serializable]
    public abstract class AlmedexExternalConnectionLoadCase : ICloneable, ISerializable
    {
        #region Class Member Variables
        protected int _loadCaseNo;
        protected int _loadCaseID;
        protected float _dol;
        protected LoadDirection _dir;
        protected ExternalConnectionLoadList _loadList;
        #endregion Class Member Variables

        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AlmedexExternalConnectionLoadCase()
        {
            Initialize();
        }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="loadCase"></param>
        public AlmedexExternalConnectionLoadCase(AlmedexExternalConnectionLoadCase loadCase) : this()
        {
            Copy(loadCase);
        }
        /// <summary>
        /// Initializes all variables and collections contained within.
        /// </summary>
        public virtual void Initialize()
        {
            _loadCaseNo = 0;
            _loadCaseID = 0;
            // DOL defaults to 1.0, a neutral multiplier, rather than 0.
            _dol = 1.0f;
            _dir = LoadDirection.UNDEFINED;
            // An existing load list is cleared in place instead of being replaced.
            if (_loadList == null)
            {
                _loadList = new ExternalConnectionLoadList();
            }
            else
            {
                _loadList.Clear();
            }
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Get or set LoadCaseNo
        /// </summary>
        public int LoadCaseNo
        {
            get { return _loadCaseNo; }
            set { _loadCaseNo = value; }
        }
        /// <summary>
        /// Get or set LoadCaseID
        /// </summary>
        public int LoadCaseID
        {
            get { return _loadCaseID; }
            set { _loadCaseID = value; }
        }
        /// <summary>
        /// Get or set DOL
        /// </summary>
        public float DOL
        {
            get { return _dol; }
            set { _dol = value; }
        }
        /// <summary>
        /// Get or set LoadDirRec
        /// </summary>
        public LoadDirection Dir
        {
            get { return _dir; }
            set { _dir = value; }
        }
        /// <summary>
        /// Get or set Ext_Load
        /// </summary>
        public ExternalConnectionLoadList LoadList
        {
            get { return _loadList; }
            set { _loadList = value; }
        }
        #endregion Properties

        #region ICloneable members

        /// <summary>
        /// Directly copies headers and indirectly copies the children.
        /// </summary>
        /// <param name="from">The master.</param>
        public virtual void Copy(AlmedexExternalConnectionLoadCase from)
        {
            if (from == null || this == from)
            {
                return;
            }
            _loadCaseNo = from.LoadCaseNo;
            _loadCaseID = from.LoadCaseID;
            _dol = from.DOL;
            _dir = from.Dir;
            // Replaces the existing loads with the source loads. The load objects are shared, not cloned.
            this._loadList.Clear();
            this._loadList.AddRange(from.LoadList);
        }
        /// <summary>
        /// Shallow clone. Collections are deep copied.
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // The memberwise copy shares the load list, so it is replaced with a deep clone; a
            // null list stays null.
            AlmedexExternalConnectionLoadCase clone = (AlmedexExternalConnectionLoadCase)MemberwiseClone();
            clone._loadList = this._loadList == null ? null : (ExternalConnectionLoadList)CloneHelper.DeepClone<ExternalConnectionLoad>(_loadList);
            return clone;
        }

        #endregion ICloneable members

        #region ISerializable Members

        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected AlmedexExternalConnectionLoadCase(SerializationInfo info, StreamingContext context)
        {
            // Set the fields.
            SerializationHelper.SetFields(this, info, context);
        }
        /// <summary>
        /// Serialization Method.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Get all the variables.
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion ISerializable Members
    }
}
