/*
 * Turns a smart-move selection into per-entity edit updates grouped by build order.
 * SmartMoveSelection pairs an ISmartMove entity with an action and an optional segment index, and
 * SmartMoveSelectionCollection holds these and finds them by entity and index.
 * SmartMoveUpdatesBuilder.PopulateLists stores the command details, skips deletes and sends each
 * selection by its entity's SmartMoveType to a linear, vertical-linear or area helper. It then
 * buckets the resulting SmartMoveUpdate objects by each entity's order hint, and GetUpdates reads
 * a bucket back. PopulateLists adds to existing buckets, so Clear must be called first to start
 * fresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.EntityManager.Assistant
{
    public class SmartMoveSelection
    {    
        private ISmartMove entity;
        private SmartMoveActionType action;
        private InteractiveSelection.HighlightID highlightType;
        /// <summary>
        /// -1 means no segment. The two-argument constructor leaves it at -1, which is the index
        /// Find(entity) looks for.
        /// </summary>
        private int segmentIndex = -1;

        public SmartMoveSelection(ISmartMove obj, SmartMoveActionType actionType) 
        {
            Entity = obj;
            Action = actionType;
        }

        public SmartMoveSelection(ISmartMove obj, SmartMoveActionType actionType, int segmentIndex)
        {
            Entity = obj;
            Action = actionType;
            SegmentIndex = segmentIndex;
        }

        public ISmartMove Entity
        {
            get { return entity; }
            set { entity = value; }
        }

        public SmartMoveActionType Action
        {
            get { return action; }
            set { action = value; }
        }

        public InteractiveSelection.HighlightID HighlightType
        {
            get { return highlightType; }
            set { highlightType = value; }
        }

        public int SegmentIndex
        {
            get { return segmentIndex; }
            set { segmentIndex = value; }
        }
    }

    /// <summary>
    /// The indexer casts items from CollectionBase's untyped List to SmartMoveSelection.
    /// </summary>
    public class SmartMoveSelectionCollection : CollectionBase
    {
        #region Indexer
        public SmartMoveSelection this[int index]
        {
            get { return ((SmartMoveSelection)List[index]); }
            set { List[index] = value; }
        }
        #endregion

        #region Methods
        
        public int Add(SmartMoveSelection obj)
        {
            return List.Add(obj);
        }

        public bool Contains(SmartMoveSelection obj)
        {
            return List.Contains(obj);
        }

        public SmartMoveSelection Find(ISmartMove entity)
        {
            // Matches only selections whose SegmentIndex is -1, not any segment of the entity.
            return Find(entity, -1);
        }

        public SmartMoveSelection Find(ISmartMove entity, int segmentIndex)
        {
            foreach (SmartMoveSelection sel in List)
            {
                // A linear scan that returns the first selection whose entity is Equal and whose
                // index matches, or null when none does.
                if (sel.Entity.Equals(entity) && sel.SegmentIndex == segmentIndex)
                {
                    return sel;
                }
            }

            return null;
        }

        public void Remove(SmartMoveSelection obj)
        {
            List.Remove(obj);
        }
        #endregion

    }

    public class SmartMoveUpdate
    {
        private SmartMoveEditInfo editInfo;
        private ISmartMove entity;

        public SmartMoveUpdate(ISmartMove entity, SmartMoveEditInfo editInfo)
        {
            Entity = entity;
            EditInfo = editInfo;
        }

        public SmartMoveEditInfo EditInfo
        {
            get { return editInfo; }
            set { editInfo = value; }
        }

        public ISmartMove Entity
        {
            get { return entity; }
            set { entity = value; }
        }

        public bool IsEqual(SmartMoveUpdate otherUpdate)
        {
            // Entities are compared by reference, since == on an interface type cannot be
            // overloaded. Edit infos are compared through their own IsEqual.
            return (this.Entity == otherUpdate.Entity && this.EditInfo.IsEqual(otherUpdate.EditInfo));
        }
    }

    public class SmartMoveUpdatesBuilder
    {
        private SmartMoveCommandDetails commandDetails;

        private SmartMoveCommandDetails CommandDetails
        {
            get { return commandDetails; }
        }

        /// <summary>
        /// Each list keeps updates in the order PopulateLists produced them.
        /// </summary>
        private Dictionary<BuildOrderType, List<SmartMoveUpdate>> orderedUpdates = new Dictionary<BuildOrderType, List<SmartMoveUpdate>>();

        internal void Clear()
        {
            orderedUpdates.Clear();
        }

        internal void PopulateLists(SmartMoveSelectionCollection smartMoveSelections, SmartMoveCommandDetails commandArgs)
        {
            // Stored here because the private helpers read the move direction, distance, moved
            // entities and view type from it.
            commandDetails = commandArgs;
            ArrayList allUpdates = new ArrayList();
            
            // build a list of selected entities for each structure type;
            foreach(SmartMoveSelection selection in smartMoveSelections)
            {
                // Delete selections produce no updates at all.
                if (selection.Action == SmartMoveActionType.Delete)
                    continue;

                ISmartMove entity = selection.Entity;
                // Entities of any other SmartMoveType fall through every branch and produce
                // nothing.
                if (entity.SmartMoveType== SmartMoveStructureType.Linear)
                {
                    allUpdates.AddRange(GetHorizontalLinearUpdates(selection));
                }
                else if (entity.SmartMoveType == SmartMoveStructureType.VerticalLinear)
                {
                    allUpdates.AddRange(GetVerticalLinearUpdateForEntity(selection));
                }
                else if (entity.SmartMoveType == SmartMoveStructureType.Area || entity.SmartMoveType == SmartMoveStructureType.OpeningArea)
                {
                    allUpdates.AddRange(GetAreaUpdateForEntity(selection));
                }
                    
            }

            // The order hint is taken per update from the entity and its edit info, so one
            // entity's updates can land in different buckets.
            foreach (SmartMoveUpdate update in allUpdates)
            {
                BuildOrderType orderHint = update.Entity.GetSmartMoveOrderHint(update.EditInfo);
                if (!orderedUpdates.ContainsKey(orderHint))
                {
                    orderedUpdates.Add(orderHint, new List<SmartMoveUpdate>());
                }

                orderedUpdates[orderHint].Add(update);
            }
        }

        /// <summary>
        /// The stored list itself is returned when the hint exists. For an unknown hint, a new
        /// empty list is returned and not kept, so adding to it does not change the builder.
        /// </summary>
        internal List<SmartMoveUpdate> GetUpdates(BuildOrderType orderHint)
        {
            if (orderedUpdates.ContainsKey(orderHint))
            {
                return orderedUpdates[orderHint];
            }

            return new List<SmartMoveUpdate>();
        }


        #region Linear members
        private ArrayList GetHorizontalLinearUpdates(SmartMoveSelection selection)
        {
            ArrayList allUpdates = new ArrayList();

            // A zero move distance yields no linear updates, not even for an Extend.
            if (CommandDetails.MoveDistance == 0)
            {
                return allUpdates;
            }

            if (selection.Action == SmartMoveActionType.Extend)
            {
                // Extend updates use edge 0, segment -1 and the full move distance and direction.
                allUpdates.Add(new SmartMoveUpdate(selection.Entity, new SmartMoveEditInfo(SmartMoveActionType.Extend, 0, -1, CommandDetails.MoveDirection, CommandDetails.MoveDistance)));
            }
            else // it is a move
            {
                // Each moved item that is an ISmartMove is compared with the selected entity
                // through lines through their reference segments. Items of other types are
                // skipped.
                foreach(Object item in CommandDetails.MovedEntities)
                {
                    ISmartMove smartMoveItem = item as ISmartMove;
                    if (smartMoveItem != null)
                    {
                    LineEq movedLineEq = new LineEq(smartMoveItem.SmartMoveReferenceSeg);
                    LineEq extendAllowedLineEq = new LineEq(selection.Entity.SmartMoveReferenceSeg);
                    FPoint extendPoint;
                    // When the lines do not intersect, updates are built for the selected entity's
                    // edges closest to each end of the moved segment. The end update is added only
                    // if its edge differs from the start's, and updates already in the list are
                    // dropped.
                    if (!movedLineEq.Intersect(extendAllowedLineEq, out extendPoint))
                    {
                        SmartMoveUpdate start = GetHorizLinearExtendUpdate(selection.Entity, smartMoveItem.SmartMoveReferenceSeg[0]);
                        SmartMoveUpdate end = GetHorizLinearExtendUpdate(selection.Entity, smartMoveItem.SmartMoveReferenceSeg[1]);

                        AddUniqueItemToList(allUpdates, start);
                        if (start.EditInfo.Edge != end.EditInfo.Edge)
                        {
                            AddUniqueItemToList(allUpdates, end);
                        }
                    }
                    else
                    {
                        // There is an extend opportunity. see if it extends.
                        AddUniqueItemToList(allUpdates, GetHorizLinearExtendUpdate(selection.Entity, extendPoint));
                    }
                }
            }
            }

            return allUpdates;
        }

        private void AddUniqueItemToList(ArrayList list, SmartMoveUpdate item)
        {
            // A linear scan using IsEqual, so each insert costs time proportional to the list
            // length.
            bool bUnique = true;
            foreach (SmartMoveUpdate listItem in list)
            {
                if (listItem.IsEqual(item))
                {
                    bUnique = false;
                    break;
                }
            }

            if (bUnique)
            {
                list.Add(item);
            }
        }

        private SmartMoveUpdate GetHorizLinearExtendUpdate(ISmartMove entity, FPoint trimReferencePoint)
        {
            // The entity picks which of its edges is closest to the reference point in the current
            // view.
            ExtendableEdge system = entity.GetClosestEdgeForSmartMove(CommandDetails.CurrentViewType, trimReferencePoint);
            // GetHorizontalLinearUpdates returns early on a zero distance, so its calls never
            // receive the null at the end.
            if (commandDetails.MoveDistance != 0)
            {
                LineEq lineEq = new LineEq(entity.SmartMoveReferenceSeg);
                LineEq moveDirectionLineEq = new LineEq(new FPoint(0, 0), new FPoint(commandDetails.MoveDirection.A, commandDetails.MoveDirection.B));
                float angleBetween = lineEq.Angle(moveDirectionLineEq);
                // The distance is the move projected onto the entity's line: |d·cos θ|. With d =
                // 10, an angle of π/3 radians gives 5, zero gives 10, and π/2 gives about 0.
                float distance = (float)Math.Abs(commandDetails.MoveDistance * (float)Math.Cos(angleBetween));
                return new SmartMoveUpdate(entity, new SmartMoveEditInfo(SmartMoveActionType.Move, system, -1, CommandDetails.MoveDirection, distance));
            }
            return null;
        }

        /// <summary>
        /// Only Extend produces an update here, and unlike the horizontal case there is no
        /// zero-distance check.
        /// </summary>
        private ArrayList GetVerticalLinearUpdateForEntity(SmartMoveSelection selection){
            ArrayList allUpdates = new ArrayList();

            if (selection.Action == SmartMoveActionType.Extend)
            {
                allUpdates.Add(new SmartMoveUpdate(selection.Entity, new SmartMoveEditInfo(SmartMoveActionType.Extend, 0, -1, commandDetails.MoveDirection,
                   CommandDetails.MoveDistance)));
            }

            return allUpdates;
        }

        private ArrayList GetAreaUpdateForEntity(SmartMoveSelection selection)
        {
            ArrayList allUpdates = new ArrayList();

            if (selection.Action == SmartMoveActionType.Extend)
            {
                // The selection's segment index is passed through, so the edit targets that
                // segment of the area.
                allUpdates.Add(new SmartMoveUpdate(selection.Entity, new SmartMoveEditInfo(SmartMoveActionType.Extend, 0, selection.SegmentIndex,
                    commandDetails.MoveDirection, CommandDetails.MoveDistance)));
            }

            return allUpdates;
        }
        #endregion
    }
}
