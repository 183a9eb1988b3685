/*
 * Describes one drag-load condition: a load value, its type, origin and live-load option, a
 * restraint value with two flags, and a list of Dist positions. Equality is by value through
 * Equals and the == and != operators, with the Dist list compared entry by entry in order. Clone
 * and Copy both give the target its own Dist instances, so later edits to one condition's
 * positions do not reach the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Defaults
{
    [Serializable]
    public class DragLoadCondition : ICloneable
    {
        public double DragLoad
        {
            get { return _dragLoad; }
            set { _dragLoad = value; }
        }

        public LoadTypeEnum LoadType
        {
            get { return _loadType; }
            set { _loadType = value; }
        }

        public List<Dist> DistanceArray
        {
            get { return _distanceArray; }
            set { _distanceArray = value; }
        }

        public double DragRestraint
        {
            get { return _dragRestraint; }
            set { _dragRestraint = value; }
        }

        public LoadOriginEnum LoadOrigin
        {
            get { return _loadOrigin; }
            set { _loadOrigin = value; }
        }

        public LiveLoadCondEnum LiveLoadCondition
        {
            get { return _liveLoadCondition; }
            set { _liveLoadCondition = value; }
        }


        public bool Advanced
        {
            get { return _advanced; }
            set { _advanced = value; }
        }

        public bool IsRestraintAppliedToTC
        {
            get
            {
                return _isRestraintAppliedToTC;
            }
            set
            {
                _isRestraintAppliedToTC = value;
            }
        }

        public DragLoadCondition()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            DragLoad = 0.0;
            LoadType = LoadTypeEnum.LT_CONC;
            // A non-null empty list is needed here: IsDisArrayEqual treats a null list as unequal
            // to everything, and Copy calls Clear and Count on both lists.
            DistanceArray = new List<Dist>();
            DragRestraint = 0.0;
            LoadOrigin = LoadOriginEnum.LO_WIND_AND_SEISMIC;
            LiveLoadCondition = LiveLoadCondEnum.LLC_INCLUDE_ALL_LIVE_LOADS;
            Advanced = false;
            IsRestraintAppliedToTC = false;
        }

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            DragLoadCondition dlc = (DragLoadCondition)obj;
            // Advanced and IsRestraintAppliedToTC are not compared, so two conditions differing
            // only in those flags are Equal.
            return ((DragLoad == dlc.DragLoad) && (LoadType == dlc.LoadType) && (IsDisArrayEqual(dlc.DistanceArray))
                    && (DragRestraint == dlc.DragRestraint) && (LoadOrigin == dlc.LoadOrigin) && (LiveLoadCondition == dlc.LiveLoadCondition));
        }

        bool IsDisArrayEqual(IList<Dist> disArray)
        {
            // Either list being null gives false, even when both are null; otherwise the lengths
            // must match before any element is read.
            if (disArray == null || _distanceArray == null || disArray.Count != _distanceArray.Count)
                return false;
            int counter = 0;
            foreach (Dist di in disArray)
            {
                // Positions are compared by index using Dist.Equals, so the same Dist values in a
                // different order make the conditions unequal.
                if (!_distanceArray[counter++].Equals(di))
                    return false;
            }
            return true;
        }

        public static bool operator ==(DragLoadCondition d1, DragLoadCondition d2)
        {
            if (ReferenceEquals(d1, d2))
            {
                return true;
            }

            // Reached only when the references differ: a null left side gives false, otherwise
            // Equals returns false for a null right side.
            return !ReferenceEquals(d1, null) && d1.Equals(d2);
        }

        public static bool operator !=(DragLoadCondition d1, DragLoadCondition d2)
        {
            if (ReferenceEquals(d1, d2))
            {
                return false;
            }

            // Mirror of ==: a null left side with a non-null right side counts as different.
            return ReferenceEquals(d1, null) || !d1.Equals(d2);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #region ICloneable Members

        public virtual object Clone()
        {
            // Perform a shallow copy first which will copy any simple variables
            DragLoadCondition clone = (DragLoadCondition)this.MemberwiseClone();

            // Now we need to perform a deep copy on any complex sub objects
            // created this way so we don't corrupt the original data when using the objects

            if (this.DistanceArray == null)
            {
                clone.DistanceArray = null;
            }
            else
            {
                // A fresh list with cloned entries keeps the clone's positions separate from this
                // instance; null entries are carried over as null.
                clone.DistanceArray = new List<Dist>();

                for (int i = 0; i < _distanceArray.Count; ++i)
                {
                    ICloneable item = _distanceArray[i];
                    clone.DistanceArray.Add(item == null ? _distanceArray[i] : (Dist)item.Clone());
                }
            }

            return clone;
        }
        #endregion

        public virtual void Copy(DragLoadCondition from)
        {
            // ReferenceEquals is used because the value-based == would return early for a source
            // differing only in Advanced or IsRestraintAppliedToTC, leaving those flags uncopied.
            if (from == null || ReferenceEquals(this, from))
            {
                return;
            }

            DragLoad = from.DragLoad;
            LoadType = from.LoadType;
            DragRestraint = from.DragRestraint;
            LoadOrigin = from.LoadOrigin;
            LiveLoadCondition = from.LiveLoadCondition;
            Advanced = from.Advanced;
            IsRestraintAppliedToTC = from.IsRestraintAppliedToTC;

            // Refills the existing list rather than assigning a new one, so code holding this
            // DistanceArray reference sees the new positions; both this and the source must have
            // non-null DistanceArray lists.
            DistanceArray.Clear();
            for (int i = 0; i < from.DistanceArray.Count; ++i)
            {
                ICloneable item = from.DistanceArray[i];
                DistanceArray.Add(item == null ? from.DistanceArray[i] : (Dist)item.Clone());
            }


        }

        private double _dragLoad;
        private LoadTypeEnum _loadType;
        private List<Dist> _distanceArray;
        private double _dragRestraint;

        private LoadOriginEnum _loadOrigin;
        private LiveLoadCondEnum _liveLoadCondition;
        private bool _advanced;
        private bool _isRestraintAppliedToTC;
    }
}
