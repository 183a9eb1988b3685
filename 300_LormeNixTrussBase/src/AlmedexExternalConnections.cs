/*
 * Abstract holder for a truss's external connections and their load cases, kept in two lists;
 * subclasses supply the full, hanger, hold-down and nail connection enumerations. Both lists are
 * created on first read by their properties, so Count, the indexer, Copy and Clone, which all read
 * through those properties, work with a list even after a field was set to null. Initialize, which
 * the constructor calls, clears existing lists instead of replacing them.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using LormeNix.Defaults;
using LormeNix.Geometry;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.Pieces;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// Describes a base external connection class.
    /// </summary>
    [Serializable]
    public abstract class AlmedexExternalConnections : IExternalConnections
    {
        /// <summary>
        /// Protected, so derived classes may set these fields to null; the properties recreate them
        /// on read, and the indexer reads through the property.
        /// </summary>
        protected ExternalConnectionList _externalConnectionList;
        protected ExternalConnectionLoadCaseList _loadCaseList;

        public abstract IEnumerable<IExternalConnectionInfo> AllExternalConnections();

        public abstract IEnumerable<IExternalConnectionInfo> HangerConnections();

        public abstract IEnumerable<IExternalConnectionInfo> HoldDownConnections();

        public abstract IEnumerable<IExternalConnectionInfo> NailConnections();

        // Constructors and Finalizers

        protected AlmedexExternalConnections()
        {
            Initialize();
        }

        // Public Members

        public virtual void Initialize()
        {
            // Because the constructor calls this virtual method, an override in a derived class
            // runs before that class's own constructor body.
            if (_externalConnectionList == null)
                _externalConnectionList = new ExternalConnectionList();
            else
                _externalConnectionList.Clear();

            if (_loadCaseList == null)
                _loadCaseList = new ExternalConnectionLoadCaseList();
            else
                _loadCaseList.Clear();
        }

        /// <summary>
        /// A null assigned here, or left in the field by a subclass, is replaced by an empty list
        /// on the next read.
        /// </summary>
        public ExternalConnectionList ExternalConnectionList
        {
            get
            {
                if (_externalConnectionList == null)
                    _externalConnectionList = new ExternalConnectionList();
                return _externalConnectionList;
            }
            set { _externalConnectionList = value; }
        }

        public ExternalConnectionLoadCaseList LoadCaseList
        {
            get
            {
                if (_loadCaseList == null)
                    _loadCaseList = new ExternalConnectionLoadCaseList();
                return _loadCaseList;
            }
            set { _loadCaseList = value; }
        }

        public virtual int Count
        {
            get { return ExternalConnectionList.Count; }
        }

        /// <summary>
        /// An index outside 0 to Count−1 returns null instead of throwing.
        /// </summary>
        public virtual IExternalConnectionInfo this[int index]
        {
            get
            {
                IExternalConnectionInfo externalConnectionInfo = null;
                if (0 <= index && index < ExternalConnectionList.Count)
                {
                    externalConnectionInfo = ExternalConnectionList[index];
                }

                return externalConnectionInfo;
            }
        }

        public virtual void Copy(AlmedexExternalConnections from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;
            // Copy delegates to each list's own Copy, so the target keeps its list objects and
            // only their contents change.
            ExternalConnectionList.Copy(from.ExternalConnectionList);
            LoadCaseList.Copy(from.LoadCaseList);
        }


        public virtual object Clone()
        {
            // The memberwise copy would share both lists with the original; replacing them with
            // clones lets the two instances change independently.
            var clone = (AlmedexExternalConnections) MemberwiseClone();
            clone.ExternalConnectionList = (ExternalConnectionList) ExternalConnectionList.Clone();
            clone.LoadCaseList = (ExternalConnectionLoadCaseList) LoadCaseList.Clone();
            return clone;
        }
    }
}
