/*
 * Extends the base panel with a sheathing flag, permanent and temporary bracing, and start and end
 * joints, and carries these through copy, clone, serialization and undo/redo. The bracing objects
 * are created lazily on first read, so the property getters never return null, even after a field
 * has been cleared. Before fields are written for serialization, any bracing whose type is BT_NONE
 * is set to null, and the getters later supply fresh empty bracing. The undo queues add this
 * class's fields after the base data, in the same order the setters read them back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;
using LormeNix.Parts;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs
{
    [Serializable]
    public class Panel2 : AlmedexPanel2, ISerializable, ISpecializedUndoRedoMemento
    {
        public bool IsPanelSheathed
        {
            get
            {
                return _pnlSheathed;
            }
            set
            {
                _pnlSheathed = value;
            }
        }

        /// <summary>
        /// Creates an empty PanelBracing on first read. Assigning null only clears the field until
        /// the next read creates a new one.
        /// </summary>
        public PanelBracing BracingPermanent
        {
            get
            {
                if (_bracingPermanent == null)
                {
                    _bracingPermanent = new PanelBracing();
                }
                return _bracingPermanent;
            }
            set
            {
                _bracingPermanent = value;
            }
        }

        public PanelBracing BracingTemporary
        {
            get
            {
                if (_bracingTemporary == null)
                {
                    _bracingTemporary = new PanelBracing();
                }
                return _bracingTemporary;
            }
            set
            {
                _bracingTemporary = value;
            }
        }

        public Joint2 jpStart
        {
            get
            {
                return _jpStart;
            }
            set
            {
                _jpStart = value;
            }
        }

        public Joint2 jpEnd
        {
            get
            {
                return _jpEnd;
            }
            set
            {
                _jpEnd = value;
            }
        }

        private bool _pnlSheathed = false;
        private PanelBracing _bracingPermanent;
        private PanelBracing _bracingTemporary;
        private Joint2 _jpStart;
        private Joint2 _jpEnd;

        /// <summary>
        /// Collects the members attached to both joints by scanning the first nMbrs entries of j1's
        /// member list and keeping those also found in j2's list, cast to SolidMember. The result
        /// is an empty list if either joint or its member list is null, or if both joints share the
        /// same iID.
        /// </summary>
        public List<SolidMember> GetMembers( Joint2 j1, Joint2 j2 )
        {
            List<SolidMember> mbrs = new List<SolidMember>();
            if ( j1 != null && j1.mp != null && j2 != null && j2.mp != null && j1.iID != j2.iID )
            {
                int nMember = j1.mp.Count;
                for ( int i=0; i<j1.nMbrs; i++ )
                {
                    if ( j2.mp.Contains( j1.mp[ i ] ) )
                    {
                        mbrs.Add( (SolidMember)j1.mp[i] );
                    }
                }
            }
            return mbrs;
        }

        public Panel2()
        {
        }

        /// <summary>
        /// Unlike the field default of false, initialization marks the panel as sheathed, and it
        /// clears both joints.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            IsPanelSheathed = true;
            BracingPermanent = new PanelBracing();
            BracingTemporary = new PanelBracing();
            jpStart = null;
            jpEnd = null;
        }

        /// <summary>
        /// Fields are restored through SerializationHelper. Bracing that was stored as null stays
        /// null here until a getter recreates it.
        /// </summary>
        public Panel2(SerializationInfo info, StreamingContext context)
      	{
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Copying a panel onto itself or from null does nothing. For a Panel2 source, the joints
        /// are shared by reference. Bracing is copied into this panel's own PanelBracing objects,
        /// which the getters create if needed. Other sources copy only base data.
        /// </summary>
        public override void Copy(AlmedexPanel2 from)
        {
            if (from == null || object.ReferenceEquals(this, from))
            {
                return;
            }
            base.Copy(from);
            if (from is Panel2)
            {
                var p2 = from as Panel2;

                this.IsPanelSheathed = p2.IsPanelSheathed;
                this.jpStart = p2.jpStart;
                this.jpEnd = p2.jpEnd;
                this.BracingPermanent.Copy(p2.BracingPermanent);
                this.BracingTemporary.Copy(p2.BracingTemporary);
            }
        }

        /// <summary>
        /// Gives the clone its own bracing copies so it does not share PanelBracing objects with
        /// this panel.
        /// </summary>
        public override object Clone()
        {
            Panel2 from = (Panel2)base.Clone();
            from.BracingPermanent = (PanelBracing)BracingPermanent.Clone();
            from.BracingTemporary = (PanelBracing)BracingTemporary.Clone();
            return from;
        }

        /// <summary>
        /// In exclusive mode the flags must match exactly. Otherwise either flag set may contain
        /// the other. With iLeft_or_Right holding bits 1 and 2 and panelPosition holding bit 1, the
        /// AND gives bit 1, which equals panelPosition, so the result is true. With bit 1 against
        /// bit 2, the AND is zero, so the result is false.
        /// </summary>
        public bool CheckPanelPosition(Location panelPosition, bool exclusive)
        {
            if (exclusive)
                if (this.iLeft_or_Right == panelPosition)
                    return true;
                else
                    return false;
            
            else
                if (((this.iLeft_or_Right & panelPosition) == panelPosition) ||
                    ((this.iLeft_or_Right & panelPosition) == this.iLeft_or_Right))
                    return true;
                else
                    return false;
        }

        #region Analog implemented methods, properties.

        /// <summary>
        /// Requires jpEnd to be set.
        /// </summary>
        public override Point2D EndJointLocation { get{ return jpEnd.fpt; } }

        /// <summary>
        /// Reads the field rather than the property, so no bracing is created just to count braces.
        /// Returns 0 when there is none.
        /// </summary>
        public override int LateralBraceCount 
        {
            get 
            {
                if (_bracingPermanent != null)
                    return _bracingPermanent.NumberOfBracesUsed;
                return 0;
            }
        }

        /// <summary>
        /// Requires jpStart to be set.
        /// </summary>
        public override Point2D StartJointLocation { get { return jpStart.fpt; } }

        #endregion
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (_bracingPermanent != null)
            {
                if (_bracingPermanent.BrType == BracingTypeFlag.BT_NONE)
                {
                    _bracingPermanent = null;
                }
            }
            if (_bracingTemporary != null)
            {
                if (_bracingTemporary.BrType == BracingTypeFlag.BT_NONE)
                {
                    _bracingTemporary = null;
                }
            }
            SerializationHelper.GetFieldData(this, info, context);
        }

        /// <summary>
        /// The setter dequeues in exactly the order the getter enqueues, after the base class has
        /// taken its own entries.
        /// </summary>
        protected override Queue UndoReferenceTypeData
        {
            get
            {
                Queue reftype = base.UndoReferenceTypeData;
                reftype.Enqueue(this._bracingPermanent);
                reftype.Enqueue(this._bracingTemporary);
                reftype.Enqueue(this._jpStart);
                reftype.Enqueue(this._jpEnd);
                return reftype;
            }
            set
            {
                base.UndoReferenceTypeData = value;
                this._bracingPermanent = (PanelBracing)value.Dequeue();
                this._bracingTemporary = (PanelBracing)value.Dequeue();
                this._jpStart = (Joint2)value.Dequeue();
                this._jpEnd = (Joint2)value.Dequeue();
            }
        }

        /// <summary>
        /// Only the sheathing flag is a value type here, and it follows the base entries.
        /// </summary>
        protected override Queue UndoValueTypeData
        {
            get
            {
                Queue valuetype = base.UndoValueTypeData;
                valuetype.Enqueue(this._pnlSheathed);
                return valuetype;
            }
            set
            {
                base.UndoValueTypeData = value;
                this._pnlSheathed = (bool)value.Dequeue();
            }
        }

        #region ISpecializedUndoRedoMemento Members

        /// <summary>
        /// Both memento members simply forward to the base implementation.
        /// </summary>
        UndoRedoMemento ISpecializedUndoRedoMemento.GetData()
        {
            return base.GetData();
        }

        void ISpecializedUndoRedoMemento.SetData(UndoRedoMemento memento)
        {
            base.SetData(memento);
        }

        #endregion
    }
}
