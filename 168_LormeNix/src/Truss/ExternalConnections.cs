/*
 * Builds on the base class's ExternalConnectionList, which Add fills with HangerPart entries.
 * RemoveTruss detaches a carried truss from those hangers and drops any hanger left carrying
 * nothing. AllExternalConnections and HangerConnections hand out that same list, while the
 * hold-down and nail queries return null. Copy, Clone and GetObjectData each run the base
 * behaviour first or around their own steps, then deal with the view settings, the removed-hanger
 * list and empty lists.
 */
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry.Utilities;
using LormeNix.Parts;
using LormeNix.Pieces;
using LormeNix.TrussBase;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace LormeNix.Truss
{
    /// <summary>
    /// Holds the hanger connections of one truss plus the view settings and the hangers set aside
    /// in DaldarenRemovedHangers; copy and clone both carry that side list separately.
    /// </summary>
    [System.Serializable]
    public class ExternalConnections : AlmedexExternalConnections, System.ICloneable, ISerializable
    {
        #region cons

        public ExternalConnections() { }

        /// <summary>
        /// Deserialization constructor. Fields are restored by SerializationHelper.SetFields, the
        /// counterpart of GetFieldData in GetObjectData.
        /// </summary>
        public ExternalConnections(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetFields(this, info, context);
        }

        #endregion

        #region properties

        public ViewPosEnum ViewFrontBack
        {
            get { return viewFrontBack; }
            set { viewFrontBack = value; }
        }

        public bool ViewTrussToWall
        {
            get
            {
                return viewTrussToWall;
            }
            set
            {
                viewTrussToWall = value;
            }
        }

        private ViewPosEnum viewFrontBack;

        private bool viewTrussToWall;

        public List<HangerPart> DaldarenRemovedHangers
        {
            get { return daldarenRemovedHangers; }
            set { daldarenRemovedHangers = value; }
        }

        /// <summary>
        /// Starts as an empty list. Copy clears and refills this list object in place instead of
        /// replacing it.
        /// </summary>
        List<HangerPart> daldarenRemovedHangers = new List<HangerPart>();

        #endregion

        #region methods

        /// <summary>
        /// Appends to the base list without checking for duplicates, so the same hanger can appear
        /// twice.
        /// </summary>
        public void Add(HangerPart part)
        {
            ExternalConnectionList.Add(part);
        }

        public void Clear()
        {
            ExternalConnectionList.Clear();
        }

        public void RemoveAt(int index)
        {
            ExternalConnectionList.RemoveAt(index);
        }

        /// <summary> 
        /// It removes any instances of carriedTruss that exist in a connection.
        /// If a connection has no more trusses, it is removed.
        /// </summary>
        public void RemoveTruss(CarriedTruss carriedTruss)
        {
            // Walks backwards so that RemoveAt(i) only shifts entries that have already been
            // visited.
            for (int i = ExternalConnectionList.Count - 1; i >= 0; i--)
            {
                // Entries that are not a HangerPart are skipped and always kept.
                HangerPart hanger = ExternalConnectionList[i] as HangerPart;

                if (hanger != null)
                {
                    // The inner loop also runs backwards and removes every occurrence of the
                    // truss, not just the first.
                    for (int j = hanger.FramingTrusses.Count - 1; j >= 0; j--)
                    {
                        if (carriedTruss == (CarriedTruss)hanger.FramingTrusses[j])
                        {
                            hanger.FramingTrusses.RemoveAt(j);
                        }
                    }

                    // Example: a hanger carrying trusses A and B keeps its place when A is
                    // removed. Removing B later leaves it with no trusses, so the hanger itself is
                    // dropped.
                    if (hanger.FramingTrusses.Count < 1)
                    {
                        ExternalConnectionList.RemoveAt(i);
                    }
                }
            }
        }

        public override IEnumerable<IExternalConnectionInfo> AllExternalConnections()
        {
            return ExternalConnectionList;
        }

        public override IEnumerable<IExternalConnectionInfo> HangerConnections()
        {
            return ExternalConnectionList;
        }

        /// <summary>
        /// Returns null rather than an empty sequence, so callers must check for null before
        /// enumerating. The same holds for NailConnections.
        /// </summary>
        public override IEnumerable<IExternalConnectionInfo> HoldDownConnections()
        {
  	        return null;
        }

        public override IEnumerable<IExternalConnectionInfo> NailConnections()
        {
  	        return null;
        }

        public override void Copy(AlmedexExternalConnections from)
        {
            // Copying from itself would clear DaldarenRemovedHangers before reading it, so
            // self-copy returns early.
            if (null == from || this == from)
                return;

            base.Copy(from);
            // Assumes from is an ExternalConnections; any other AlmedexExternalConnections leaves this
            // null and the next line throws.
            ExternalConnections fromExternalConn = from as ExternalConnections;

            ViewFrontBack = fromExternalConn.ViewFrontBack;
            ViewTrussToWall = fromExternalConn.ViewTrussToWall;
            // Each removed hanger is copied into a new HangerPart, so this list holds its own
            // objects rather than the source's.
            DaldarenRemovedHangers.Clear();
            foreach (HangerPart hp in fromExternalConn.DaldarenRemovedHangers)
            {
                HangerPart hanger = new HangerPart();
                hanger.Copy(hp);
                DaldarenRemovedHangers.Add(hanger);
            }
        }

        public override object Clone()
        {
            // The removed-hanger list is replaced with a deep clone, so the clone does not refer
            // to this object's list.
            ExternalConnections cloneExternalConnections = (ExternalConnections)base.Clone();
            cloneExternalConnections.daldarenRemovedHangers = CloneHelper.DeepClone<HangerPart>(daldarenRemovedHangers);
            return cloneExternalConnections;
        }

        /// <summary>
        /// Implmentation of ISerializable Interface
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Empty connection and load-case lists are set to null on this object before its
            // fields are written. They are serialized as null and remain null on this object
            // afterwards.
            if (ExternalConnectionList != null && ExternalConnectionList.Count == 0)
                ExternalConnectionList = null;
            if (LoadCaseList != null && LoadCaseList.Count == 0)
                LoadCaseList = null;
            SerializationHelper.GetFieldData(this, info, context);
        }
        #endregion
    }
}
