/*
 * Extends a load attribute with its own list of member loads, and keeps that list in step with the
 * base data through initialization, cloning, copying and undo/redo snapshots.
 */
using System;
using LormeNix.Defaults;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Loading
{
    /// <summary>
    /// Represents a combination load; i.e. the parts roof superimposed
    /// load using the combination load algorithm.
    /// </summary>
    [Serializable]
    public class CombLoadAttrib : LoadAttrib, ICloneable
    {

        #region Attributes

        /// <summary>
        /// List of loads that comprise a combination load.
        /// </summary>
        private LoadList loadList;

        #endregion

        #region Methods
        public override void Initialize()
        {
            base.Initialize();
            // Runs after the base reset, so a combination always starts with an empty list of its
            // own.
            this.LoadList = new LoadList();
        }

        #endregion

        #region Properties
        /// <summary>
        /// List of loads that comprise a combination load.
        /// </summary>
        public LoadList LoadList
        {
            get { return loadList; }
            set { loadList = value; }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Returns only the base class clone, without the separate list copy that Clone adds below.
        /// </summary>
        public LoadAttrib CloneBase()
        {
            return (LoadAttrib)base.Clone();
        }
        
        public override object Clone()
        {
            CombLoadAttrib combLoad = (CombLoadAttrib)base.Clone();
            // Replaces the list reference taken from the base clone, so the clone and the original
            // do not share one list instance.
            combLoad.loadList = (LoadList)this.LoadList.Clone();
            return combLoad;
        }

        public override void Copy(LoadAttrib from)
        {
            if (from == null || ReferenceEquals(this, from))
            {
                return;
            }
            base.Copy(from);
            // When the source is a plain LoadAttrib, only the base fields are copied and this list
            // keeps its current loads.
            CombLoadAttrib ll = from as CombLoadAttrib;
            if (ll != null)
            {
                this.LoadList.Copy(ll.LoadList);
            }
        }

        #endregion

        #region IPersistence Members

        public override UndoRedoMemento GetData()
        {
            UndoRedoMemento memento = base.GetData();
            // The list goes in a slot appended after the base's data, and SetData reads it back
            // from the last slot, so the two methods must keep this order.
            int nLastPos = memento.GrowStateDataBy(1);
            memento.StateData[nLastPos] = loadList == null ? null : (LoadList)loadList.Clone();
            return memento;
        }

        public override void SetData(UndoRedoMemento memento)
        {
            base.SetData(memento);
            int nLastPos = memento.StateData.Length - 1;
            loadList = memento.StateData[nLastPos] as LoadList;
        }

        #endregion
    }
}
