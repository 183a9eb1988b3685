/*
 * Holds one connector choice for a connection: its connector Guid, description, required quantity,
 * whether it goes into the supporting member, and the hanger connection side. It also defines a
 * list of such records. Both types carry XML attributes and offer two ways to duplicate: Clone
 * returns a new object, while Copy overwrites an existing one property by property. The list adds
 * a clamping public indexer that hides List's own, plus explicit interface members that expose the
 * same records as IConnectorDesignRecord.
 */
using System;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace LormeNix.ConnectionDesign.Objects
{
    [Serializable]
    [XmlRepresentable]

    public class ConnectorDesignRecord : IConnectorDesignRecord, ICloneable
    {
        private bool _intoSupportingMember = false;
        private HangerConnectionSide _hangerConnectionSide;
        private Guid _connectorId = Guid.Empty;
        private string _connectorDescription = string.Empty;
        /// <summary>
        /// Starts at 1, so a new record asks for one connector until the quantity is set.
        /// </summary>
        private int _quantityRequired = 1;

        public ConnectorDesignRecord()
        {
        }

        /// <summary>
        /// Assigns the same five properties that Copy assigns, but into a fresh record that is
        /// returned instead of overwriting this one.
        /// </summary>
        public object Clone()
        {
            ConnectorDesignRecord clone = new ConnectorDesignRecord
            {
                ConnectorId = this.ConnectorId,
                ConnectorDescription = this.ConnectorDescription,
                QuantityRequired = this.QuantityRequired,
                IntoSupportingMember = this.IntoSupportingMember,
                HangerConnectionSide = this.HangerConnectionSide
            };
            return clone;
        }

        public void Copy(ConnectorDesignRecord from)
        {

            // A null source or copying onto itself leaves the record untouched.
            if (from == null || this == from)
            {
                return;
            }

            this.ConnectorId = from.ConnectorId;
            this.ConnectorDescription = from.ConnectorDescription;
            this.QuantityRequired = from.QuantityRequired;
            this.IntoSupportingMember = from.IntoSupportingMember;
            this.HangerConnectionSide = from.HangerConnectionSide;
        }

        [XmlElement]
        public Guid ConnectorId
        {
            get { return _connectorId; }
            set { _connectorId = value; }
        }

        [XmlElement]
        public string ConnectorDescription
        {
            get { return _connectorDescription; }
            set { _connectorDescription = value; }
        }

        [XmlElement]
        public int QuantityRequired
        {
            get { return _quantityRequired; }
            set { _quantityRequired = value; }
        }

        [XmlElement]
        public bool IntoSupportingMember
        {
            get { return _intoSupportingMember; }
            set { _intoSupportingMember = value; }
        }

        [XmlElement]
        public HangerConnectionSide HangerConnectionSide
        {
            get { return _hangerConnectionSide; }
            set { _hangerConnectionSide = value; }
        }
    }

    [Serializable]
    [XmlRepresentable]
    public class ConnectorRecordCollection : System.Collections.Generic.List<ConnectorDesignRecord>, IConnectorRecordCollection, ICloneable
    {
        public ConnectorRecordCollection()
            : base()
        {
        }

        /// <summary>
        /// Reads base[index] directly, so a bad index throws here instead of being clamped as in
        /// the public indexer.
        /// </summary>
        IConnectorDesignRecord IConnectorRecordCollection.this[int index]
        {
            get
            {
                return base[index];
            }
        }

        /// <summary>
        /// Yields through the class's own clamping indexer; since index stays inside 0..Count-1 in
        /// this loop, each element comes back unchanged and in order.
        /// </summary>
        System.Collections.Generic.IEnumerator<IConnectorDesignRecord> System.Collections.Generic.IEnumerable<IConnectorDesignRecord>.GetEnumerator()
        {
            for (int index = 0; index < this.Count; index++)
            {
                yield return this[index];
            }

        }

        /// <summary>
        /// Read-only and hides List's indexer. The index is first clamped by boundIndex, so with
        /// Count 3 an index of 7 returns element 2 and -4 returns element 0, while an empty list
        /// returns null.
        /// </summary>
        public new virtual ConnectorDesignRecord this[int index]
        {
            get
            {
                index = boundIndex(index);

                if (0 <= index && index < this.Count)
                {
                    return base[index];
                }

                return null;
            }
        }

        /// <summary>
        /// Clamps to 0..Count-1; on an empty list a positive index gives -1, which the indexer's
        /// range test turns into null.
        /// </summary>
        private int boundIndex(int index)
        {

            if (index <= 0)
            {
                return 0;
            }

            if (index >= this.Count)
            {
                return this.Count - 1;
            }
            return index;
        }

        public void Copy(ConnectorRecordCollection from)
        {

            if (from == null)
            {
                return;
            }

            // Existing records are dropped before the new ones are added, so the result holds only
            // copies of the source's records.
            this.Clear();

            foreach (ConnectorDesignRecord fp in from)
            {

                // Each source record is copied into a new instance, so later edits to the source
                // don't reach this list; a null source entry leaves the new record at its defaults
                // because Copy returns early.
                ConnectorDesignRecord cp = new ConnectorDesignRecord();

                cp.Copy(fp);
                this.Add(cp);

            }

        }

        public object Clone()
        {
            ConnectorRecordCollection clone = new ConnectorRecordCollection();
            clone.Clear();

            foreach (ConnectorDesignRecord fp in this)
            {

                // Null entries are skipped, so the clone can be shorter than this list.
                if (fp != null)
                {
                    clone.Add((ConnectorDesignRecord)fp.Clone());
                }

            }
            return clone;
        }
    }
}
