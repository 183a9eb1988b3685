/*
 * Groups four optional fastening records for a truss: scab, bearing-block and lumber-repair
 * fastenings, which share one type, and brace fastening. All four are null after Initialize. Copy
 * and Clone duplicate each record instead of sharing it, so edits to one AlmedexFastenings do not
 * reach another.
 */
using System;
using System.Xml.Serialization;
using LormeNix.Pieces;

namespace LormeNix.TrussBase
{
    /// <summary>
    /// Describes fastening used to fasten scab material to Trusses
    /// </summary>
    [Serializable]
    public class AlmedexFastenings : ICloneable
    {
        private ScabFastenings scabs;
        private ScabFastenings bearingBlocks;
        private ScabFastenings repairs;
        private BraceFastening braces;

        public AlmedexFastenings()
        {
            Initialize();
        }

        #region Public Methods

        public virtual void Initialize()
        {
            Scabs = null;
            BearingBlocks = null;
            LumberRepairs = null;
            Braces = null;
        }

        #endregion

        public ScabFastenings Scabs
        {
            get { return scabs; }
            set { scabs = value; }
        }

        public ScabFastenings BearingBlocks
        {
            get { return bearingBlocks; }
            set { bearingBlocks = value; }
        }

        public ScabFastenings LumberRepairs
        {
            get { return repairs; }
            set { repairs = value; }
        }

        public BraceFastening Braces
        {
            get { return braces; }
            set { braces = value; }
        }

        public virtual void Copy(AlmedexFastenings from)
        {
            if (from == null || ReferenceEquals(this, from))
                return;

            // Each record is handled the same way. A null source leaves the target null, a null
            // target gets a clone of the source, and an existing target is updated in place
            // through its own Copy. For example, if this.Scabs is null and from.Scabs holds a
            // record, this.Scabs becomes a clone of it; if both hold records, this.Scabs keeps its
            // object and takes the values.
            if (from.Scabs == null)
                Scabs = from.Scabs;
            else if (Scabs == null)
                Scabs = (ScabFastenings)from.Scabs.Clone();
            else
                Scabs.Copy(from.Scabs);

            if (from.BearingBlocks == null)
                BearingBlocks = null;
            else if (BearingBlocks == null)
                BearingBlocks = (ScabFastenings) from.BearingBlocks.Clone();
            else
                BearingBlocks.Copy(from.BearingBlocks);

            if (from.LumberRepairs == null)
                LumberRepairs = null;
            else if (LumberRepairs == null)
                LumberRepairs = (ScabFastenings) from.LumberRepairs.Clone();
            else
                LumberRepairs.Copy(from.LumberRepairs);

            if (from.Braces == null)
                Braces = null;
            else if (Braces == null)
                Braces = (BraceFastening) from.Braces.Clone();
            else
                Braces.Copy(from.Braces);
        }

        public virtual object Clone()
        {
            // MemberwiseClone copies the four references, and each non-null one is then swapped
            // for its own clone so the clone shares no record with the original.
            AlmedexFastenings clone = (AlmedexFastenings)MemberwiseClone();
            clone.scabs = scabs == null ? null : (ScabFastenings)scabs.Clone();
            clone.bearingBlocks = bearingBlocks == null ? null : (ScabFastenings)bearingBlocks.Clone();
            clone.repairs = repairs == null ? null : (ScabFastenings)repairs.Clone();
            clone.braces = braces == null ? null : (BraceFastening)braces.Clone();
            return clone;
        }
    }
}
