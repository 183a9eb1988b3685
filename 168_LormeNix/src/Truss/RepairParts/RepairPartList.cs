/*
 * Keeps an ordered list of repair parts and offers counts, index access, removal, type filters and
 * filtering by damage group. The filter methods return deferred LINQ sequences rather than
 * snapshots, so they read the list as it stands when enumerated, including later additions and
 * removals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.FabricatedItems;
using LormeNix.Parts.RepairParts;

namespace LormeNix.Truss.RepairParts
{
    [Serializable]
    public class RepairPartList
    {
        private List<IRepairPart> _repairPartList = new List<IRepairPart>();

        public RepairPartList()
        {
            Initialize();
        }

        public void Initialize()
        {
            _repairPartList = new List<IRepairPart>();
        }

        public int Count
        {
            get { return _repairPartList.Count(); }
        }

        public int GussetCount
        {
            // Uses the is test, so subclasses of RepairGusset also count; ScabCount does the same
            // for RepairScab.
            get { return _repairPartList.Where(x => x is RepairGusset).Count(); }
        }

        public int ScabCount
        {
            get { return _repairPartList.Where(x => x is RepairScab).Count(); }
        }

        public void Add(IRepairPart part)
        {
            _repairPartList.Add(part);
        }

        public void Clear()
        {
            _repairPartList.Clear();
        }

        public IRepairPart atIndex(int index)
        {
            // An index at or past the end returns null instead of throwing.
            if (index < _repairPartList.Count())
            {
                return _repairPartList[index];
            }
            return null;
        }

        public void RemoveAt(int index)
        {
            _repairPartList.RemoveAt(index);
        }

        public void Remove(IRepairPart part)
        {
            _repairPartList.Remove(part);
        }

        public void RemoveAll()
        {
            _repairPartList.Clear();
        }

        public IEnumerable<IRepairPart> getDamageGroupRepairParts(int damageGroupId)
        {
            return _repairPartList.Where(x => x.DamageGroupId == damageGroupId);
        }

        public IEnumerable<IRepairPart> getAllGussets()
        {
            return _repairPartList.Where(x => x is RepairGusset).Cast<RepairGusset>();
        }

        /// <summary>
        /// Filters on the concrete RepairScab class and returns the result as IRepairScab through
        /// interface covariance; parts that implement IRepairScab some other way are left out.
        /// </summary>
        public IEnumerable<IRepairScab> getAllScabs()
        {
            return _repairPartList.Where(x => x is RepairScab).Cast<RepairScab>();
        }

        public IEnumerable<IRepairPart> getAllRepairs()
        {
            // Returns the internal list itself, not a copy.
            return _repairPartList;
        }


        public bool UpdateRepairPart(Type repairType, int index, IRepairPart updatedRepairPart)
        {
            // Replaces the part only when the index is below Count and the stored part's exact
            // runtime type equals repairType, so a subclass does not match; otherwise returns
            // false and leaves the list unchanged.
            if (_repairPartList.Count > index && _repairPartList[index].GetType() == repairType)
            {
                _repairPartList[index] = updatedRepairPart;
                return true;
            }
            return false;
        }
    }
}
