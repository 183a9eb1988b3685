/*
 * Keeps a truss's plated connections in a private list. AllPlates and GetPieces skip fictitious
 * plates, while Count, the indexer, RemoveAt and AllPieces see all of them. Copy and Clone give
 * this object its own plate objects. PlatePartsSetAsRetained sets or clears one flag on every
 * plate.
 */
using LormeNix.Defaults;
using LormeNix.FabricatedItems;
using LormeNix.Parts;
using LormeNix.Pieces;
using LormeNix.TrussBase;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Truss
{
    [System.Serializable]
    public class PlatePartList : AlmedexPlatedConnections
    {
        /// <summary>
        /// Created in Initialize, not at its declaration or in the constructor.
        /// </summary>
        private List<PlatedMemberConnection> _plateList;

        public PlatePartList()
            : base()
        {
        }

        public override void Initialize()
        {
            base.Initialize();
            _plateList = new List<PlatedMemberConnection>();
        }

        public void Add(PlatedMemberConnection item)
        {
            _plateList.Add(item);
        }

        internal void GetPieces(IList<IPiece> pieces)
        {
            for (int index = 0; index < _plateList.Count; index++)
            {
                var plate = _plateList[index];
                // Fictitious plates are left out of the pieces handed to callers.
                if (!plate.IsFictitious)
                    pieces.Add(plate);
            }
        }

        /// <summary>
        /// This enumerator is a type safe enumerator for IPiece pieces.
        /// </summary>
        public override IEnumerable<IPlatedConnection> AllPlates()
        {
            // The iterator reads the list only when it is enumerated, so it reflects changes made
            // before that.
            for (int i = 0; i < _plateList.Count; i++)
            {
                var item = _plateList[i];
                if (!item.IsFictitious)
                    yield return item;
            }
        }

        public override int Count
        {
            get { return _plateList.Count; }
        }

        /// <summary>
        /// The index refers to the full list, fictitious plates included. It must come from Count
        /// or the indexer, not from a position in AllPlates.
        /// </summary>
        public override void RemoveAt(int index)
        {
            _plateList.RemoveAt(index);
        }

        public override void Clear()
        {
            base.Clear();
            _plateList.Clear();
        }

        public override IEnumerable<IPlatedConnection> AllPieces()
        {
            return _plateList;
        }


        public override IPlatedConnection this[int index]
        {
            get
            {
                // Unlike AllPlates, this gives access to fictitious plates too. An out-of-range
                // index throws.
                return _plateList[index];
            }
        }

        #region PatentPendingFunctions
        /// <summary>
        /// Toggles whether plate parts are retained or not.
        /// </summary>
        public void PlatePartsSetAsRetained(bool toggleOn)
        {
            // Every plate, fictitious or not, gets the Retained bit set or cleared. The other
            // JointCharacteristics bits are left unchanged.
            PlatedMemberConnection plate = null;
            for (int j = 0; j < _plateList.Count; j++)
            {
                plate = _plateList[j];
                if (toggleOn)
                {
                    plate.JointCharacteristics |= JointCharacteristics.Retained;
                }
                else
                {
                    plate.JointCharacteristics &= ~(JointCharacteristics.Retained);
                }
            }
        }
        #endregion

        public override object Clone()
        {
            PlatePartList cloned = (PlatePartList)base.Clone();
            // The plate list is replaced with a deep clone, so the clone does not share the list
            // with this object.
            cloned._plateList = CloneHelper.DeepClone(_plateList);
            return cloned;
        }

        public override void Copy(AlmedexPlatedConnections from)
        {
            if (null == from || this == from)
                return;

            base.Copy(from);

            // When from is not a PlatePartList, only the base part is copied.
            PlatePartList fromPlateList = from as PlatePartList;
            if (null != fromPlateList)
            {
                // The list is cleared, then refilled with a Clone of each source plate.
                _plateList.Clear();
                fromPlateList._plateList.ForEach(item =>
                {
                    _plateList.Add((PlatedMemberConnection)item.Clone());
                });

            }
        }

        public override int GetHashCode()
        {
            int hashcode = 0;
            foreach (PlatedMemberConnection plate in _plateList)
            {
                // Plates without a Plate are skipped. The rest are combined with XOR on name and
                // centre, so list order does not affect the result.
                if (plate.Plate != null)
                {
                    hashcode ^= plate.Plate.Name.GetHashCode() ^ plate.PlateCenter.GetHashCode();
                }
            }
            return hashcode;
        }
    }
}
