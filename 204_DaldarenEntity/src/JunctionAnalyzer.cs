/*
 * Keeps a wall's junctions in step with one changed structural connection between that wall (the
 * butted wall) and the wall butting against it. A caller builds an analyzer for a connection,
 * optionally pairing a removed connection with its replacement, and then calls UpdateJunctions.
 * UpdateJunctions checks that the walls still butt and overlap vertically, and finds the junction
 * already tied to the connection. It then dispatches on the connection's status to handlers that
 * create, merge, split, shift or delete junctions, sometimes by running further analyzers on other
 * connections. Static state spans analyzers: ShiftedJunctions records junctions already shifted,
 * and the option lists let UpdateJunctions skip connections already present in the junctions
 * listed there.
 */
using System;
using System.Collections.Generic;
using Daldaren.EntityCommonWall;
using Daldaren.EntityWoodWallUtilities;
using Daldaren.Geometry;
using Daldaren.Materials;
using Daldaren.PropertiesCommonWall;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// An instance is bound to one butted wall and its primary connection, which is always
    /// connections[0]. Nested analyzers created inside it copy its consolidateJunctions setting, so
    /// a whole pass consolidates, or not, consistently.
    /// </summary>
    public class JunctionAnalyzer
    {

        #region Static properties
        // this list is used to keep track of connection objects shifted during junction analysis
        public static EntityCollection ShiftedJunctions = new EntityCollection();

        // these lists are helpers for gui simulation mode
        private static List<IJunction> junctionAddedForOption = null;
        private static List<IJunction> junctionRemovedForOption = null;

        #endregion

        #region Private properties

        /// <summary>
        /// The IWoodWall passed in must be a WoodWall. The as-cast yields null otherwise, and
        /// nearly every method dereferences this field.
        /// </summary>
        private WoodWall buttedWall;
        /// <summary>
        /// The wall on the far side of the connection from buttedWall, resolved once in the
        /// constructor.
        /// </summary>
        private IWall buttingWall;
        private JunctionConnectionObject connection;
        /// <summary>
        /// Holds the primary connection first and, when the two-connection constructor is given a
        /// replacement, that replacement second. HandleNewConnection passes the whole list to
        /// CreateJunction.
        /// </summary>
        private Daldaren.ServiceInterfaces.ConnectionObjectList connections;
        /// <summary>
        /// Overwritten from the butted wall when UpdateJunctions runs, so a value assigned through
        /// Type is replaced before any handler reads it.
        /// </summary>
        private JunctionType junctionType;
        private Daldaren.Shared.DisplayProperties.IntersectionJobProperties intersectionProps;
        /// <summary>
        /// When false, HandleNewConnection sees no overlapping junctions, so it never merges into
        /// or splits apart existing junctions, though it can still replace a corner connection.
        /// </summary>
        private bool consolidateJunctions = true;
        /// <summary>
        /// Set by JunctionCanSatifyConnection only when that method returns true. It is true only
        /// when both templates are fixed ladders and the stud-snapped ends differ.
        /// HandleNewConnection reads it right after GetOverlappingJunctions.
        /// </summary>
        private bool combineRequiresNewFixedDoubleLadder;

        #endregion

        #region Public properties

        public JunctionConnectionObject Connection
        {
            get { return connection; }
        }

        public bool ConsolidateJunctions
        {
            get { return consolidateJunctions; }
            set { consolidateJunctions = value; }
        }

        public JunctionType Type
        {
            get { return junctionType; }
            set { junctionType = value; }
        }

        /// <summary>
        /// Assigning replaces the list that every analyzer consults.
        /// </summary>
        public static List<IJunction> JunctionsAddedForOption
        {
            get { return JunctionAnalyzer.junctionAddedForOption; }
            set { JunctionAnalyzer.junctionAddedForOption = value; }
        }

        public static List<IJunction> JunctionsRemovedForOption
        {
            get { return JunctionAnalyzer.junctionRemovedForOption; }
            set { JunctionAnalyzer.junctionRemovedForOption = value; }
        }

        #endregion

        /// <summary>
        /// buttedWall must be stored before GetButtingWall runs, because that method picks the side
        /// of the connection that is not this wall. The butting wall must be known before the
        /// connection's location in the wall is computed from both walls.
        /// </summary>
        public JunctionAnalyzer(IWoodWall buttedWall, ConnectionObject connObj, IntersectionJobProperties wallIntersectionProps)
        {
            this.buttedWall = buttedWall as WoodWall;
            this.connection = new JunctionConnectionObject(connObj, 0.0f, 0.0f, true);
            this.buttingWall = this.GetButtingWall(this.connection);
            this.intersectionProps = new IntersectionJobProperties(wallIntersectionProps);
            this.connection.UpdateJunctionLocationInWall(buttedWall, this.buttingWall);
            
            this.connections = new ConnectionObjectList();
            this.connections.Add(this.connection);
        }

        /// <summary>
        /// Pairs a removed connection with an optional replacement. The first constructor handles
        /// the removed one. The replacement then gets its own location, computed against its own
        /// butting wall, and is appended as connections[1]. UpdateJunctions treats it as a
        /// replacement only while its status is New.
        /// </summary>
        public JunctionAnalyzer(IWoodWall buttedWall, ConnectionObject removedConnObj, ConnectionObject newConnObj, IntersectionJobProperties wallIntersectionProps)
            : this(buttedWall, removedConnObj, wallIntersectionProps)
        {
            if (newConnObj != null)
            {
                JunctionConnectionObject jConn = new JunctionConnectionObject(newConnObj, 0.0f, 0.0f, true);
                IWall newButtingWall = this.GetButtingWall(jConn);
                jConn.UpdateJunctionLocationInWall(buttedWall, newButtingWall);
                this.connections.Add(jConn);
            }
        }

        /// <summary>
        /// Returns the selection flag produced by whichever handler ran. Statuses other than New,
        /// Removed and Updated fall through with false.
        /// </summary>
        public bool UpdateJunctions()
        {
            bool select = false;
            // With one connection, or a second connection whose status is not New, newConn stays
            // null.
            JunctionConnectionObject newConn = (this.connections.Count > 1 && this.connections[1].Status == ConnectionStatus.New) ? ((JunctionConnectionObject)this.connections[1]) : null;
            // Computed from the statuses as passed in, so an in-place replacement is possible only
            // when the primary connection arrived as Removed. A primary connection that is
            // downgraded to Removed below cannot be replaced.
            bool replaceConn = (newConn != null && this.AreReplaceableConnection(this.connection, newConn));
          
            // This type feeds JunctionCanSatifyConnection and every CreateJunction call that uses
            // this analyzer's type.
            this.junctionType = this.buttedWall.GetJunctionType(this.connection);

            // When the walls no longer butt and the butting wall is a wood wall, a side-break
            // junction on the butted wall is rebuilt through CleanUpSideBreakOrCornerJunctions.
            // For a removed connection this is a floating one; for a new or updated connection it
            // is an unrealized one. The primary connection is then forced to Removed.
            if (!this.buttingWall.Butts(this.buttedWall))
            {
                // not actually connected
                if (this.buttingWall is IWoodWall)
                {
                    IJunction junction;
                    if (this.connection.Status == ConnectionStatus.Removed)
                    {
                        if (this.buttedWall.ContainsFloatingSideBreakJunction(out junction))
                            this.CleanUpSideBreakOrCornerJunctions(junction);
                    }
                    else if (this.connection.Status == ConnectionStatus.New || this.connection.Status == ConnectionStatus.Updated)
                    {
                        if (this.buttedWall.ContainsUnrealizedSideBreakJunction(out junction))
                            this.CleanUpSideBreakOrCornerJunctions(junction);
                    }
                }

                this.connection.Status = ConnectionStatus.Removed;

                // A pending replacement survives only if the replacement's own butting wall butts
                // the butted wall. Otherwise the two connections are handled separately below.
                if (replaceConn)
                    replaceConn = GetButtingWall(newConn).Butts(this.buttedWall);
            }
            else
            {
                // make sure it actually connects vertically
                float vertOverlap = this.intersectionProps.VerticalOverlapTolerance;
                float buttedTopEnd, buttedBottomEnd;
                float actualOverlap = this.buttedWall.VerticalOverlap(this.buttingWall, out buttedTopEnd, out buttedBottomEnd);

                // The connection is dropped in two cases. The first is a vertical overlap short of
                // the tolerance that matches neither out value from VerticalOverlap. The second is
                // a connection that is neither a start, end nor tee connection. Example: required
                // overlap 12, actual 8, buttedTopEnd 8 and a small tolerance; the second test
                // fails, so the connection is kept.
                if ((actualOverlap + Units.ToleranceDistance < vertOverlap
                    && Math.Abs(buttedTopEnd - actualOverlap) > Units.ToleranceDistance
                    && Math.Abs(buttedBottomEnd - actualOverlap) > Units.ToleranceDistance) ||
                    !(this.IsStartConnection(this.connection) || this.IsEndConnection(this.connection) || this.IsTeeConnection(this.connection)))
                {
                    this.connection.Status = ConnectionStatus.Removed;
                    // A connection rejected here is never swapped in place for the replacement.
                    replaceConn = false;
                }
            }

            Junction affectedJunction = this.buttedWall.GetJunctionBasedOnStructuralConnection(this.connections[0]);

            // if we get an affected junction, then the Status changes from new to update because we only update a junction that already exists
            if (affectedJunction != null && this.connection.Status == ConnectionStatus.New)
            {
                this.connection.Status = ConnectionStatus.Updated;
            }

           
            // After this point a New status means no junction yet holds the connection, because a
            // found junction turned it into Updated.
            switch (this.connection.Status)
            {
                case ConnectionStatus.New:
                    // A connection already present in either option list counts as handled and
                    // selected; only otherwise is a junction built.
                    select = ConnectionAlreadyHandled(JunctionsAddedForOption) || ConnectionAlreadyHandled(JunctionsRemovedForOption);
                    if (!select)
                        select = HandleNewConnection();
                    break;
                    

                case ConnectionStatus.Removed:
                    // A removal is selected even when no junction carried the connection.
                    select = true;
                    if (affectedJunction != null)
                    {
                        if (replaceConn)
                        {
                            // The in-place swap returns true only when it shifted an end-type
                            // junction. Select can therefore become false here even though the
                            // junction's connections changed.
                            select = ReplaceJunctionConnection(affectedJunction, newConn, this.connection);
                            newConn = null;  // we 've already handled the newconnection in the ReplaceJunctionConnection method
                        }
                        else
                            select = HandleRemovedConnection(affectedJunction);
                    }

                    // A replacement that was not swapped in is run through its own analyzer as a
                    // new connection with the same consolidation setting, and its result is ORed
                    // in.
                    if (newConn != null)
                    {
                        JunctionAnalyzer newJA = new JunctionAnalyzer(this.buttedWall, newConn, this.intersectionProps);
                        newJA.consolidateJunctions = this.consolidateJunctions;
                        select |= newJA.UpdateJunctions();
                    }

                    break;
                    

                case ConnectionStatus.Updated:
                    select = ConnectionAlreadyHandled(JunctionsAddedForOption) || ConnectionAlreadyHandled(JunctionsRemovedForOption);
                    if (!select)
                    {
                        // A templated junction is analyzed in place. Otherwise, if the butting
                        // wall is a WoodWall, it is searched for a junction holding the primary
                        // connection. A hit loses the connection there, and the connection is then
                        // placed on the butted wall.
                        if (affectedJunction != null && affectedJunction.Template != null)
                            select = HandleUpdatedConnection(affectedJunction);
                        else
                        {
                            // if the wall has changed for our connection, we'll need to see if it is still connected to any of the junction just by checking the chached Structural connection
                            if (this.buttingWall is WoodWall)
                            {
                                Junction buttingJunction = (this.buttingWall as WoodWall).GetJunctionBasedOnStructuralConnection(this.connections[0]);
                                if (buttingJunction != null)
                                {
                                    // this junction IS connected, do the accounting and move on
                                    affectedJunction = buttingJunction;
                                    select = HandleUpdatedConnectionWithWallSwitch(affectedJunction);
                                }
                            }
                        }

                        // The new-connection path runs only when no junction was found at all. A
                        // junction found without a template, with no butting-wall junction to take
                        // its place, leaves affectedJunction set, so nothing more happens.
                        if (affectedJunction == null)
                            select = HandleNewConnection();
                    }

                    break;
            }

            return select;
        }

        #region - Connection Status Handlers -

        /// <summary>
        /// Chooses one of four outcomes: replacing a corner connection, creating a fresh junction,
        /// merging into the single overlapping junction, or splitting every overlapping junction
        /// into one-connection junctions plus a new junction for this connection. Returns the
        /// CreateJunction or HandleUpdatedConnection result of the path taken.
        /// </summary>
        private bool HandleNewConnection()
        {
            bool select = false;

            // With consolidation off the list is empty, so only the corner replacement or the
            // fresh creation below can run.
            EntityCollection overlappingJunctions = this.consolidateJunctions ? this.GetOverlappingJunctions(this.connection) : new EntityCollection();
            //if the only junction we overlap with is ourself coming back aroudn, then we need to ignore the overlapping junction case
            if (overlappingJunctions.Count == 1 && (overlappingJunctions[0] as Junction).ConnectionObjects.Contains(this.connection) && this.connection.Status != ConnectionStatus.Updated)
            {
                //do nothing (youcan't have overlapping junctions with yourself)
            }
            else
            {
                bool thisConnGeneratedNewJunction = false;
                Junction affectedJunction;
                JunctionConnectionObject oldConn;
                int oldConnIndex;
                // Looks for an existing start or end corner holding a connection with the same
                // butting width and primary side. oldConn stays null and oldConnIndex stays -1
                // when there is none.
                this.GetExistingCornerJunctionAndConnectionToReplace(out affectedJunction, out oldConn, out oldConnIndex);

                // don't need to create a new junction, but need to update an existing corner AND there is no overlap since its a corner
                if (overlappingJunctions.Count == 0 || (overlappingJunctions.Count == 1 && overlappingJunctions[0] == affectedJunction && oldConn != null))
                {
                    // A matching corner takes this connection in place of the old one and is then
                    // re-run as an update, which may shift or rebuild it. With no match, a new
                    // junction is built from all of this analyzer's connections.
                    if (oldConn != null)
                    {
                        this.ReplaceJunctionConnection(affectedJunction, this.connection, oldConn, oldConnIndex);
                        select = HandleUpdatedConnection(affectedJunction);
                    }
                    else
                    {
                        select = this.buttedWall.CreateJunction(this.connections, this.junctionType);
                    }
                }
                else if (overlappingJunctions.Count == 1)
                {
                    // Takes the split path instead of a merge when three things hold: the
                    // overlapping junction is a fixed ladder, its satisfying test found that the
                    // stud-snapped ends must move, and the wall is set to one ladder.
                    if ((overlappingJunctions[0] as Junction).Template.IsFixedLadder && combineRequiresNewFixedDoubleLadder && (this.buttedWall.Properties.DoubleLadderOption == DoubleLadderOptions.OneLadder))
                    {
                        thisConnGeneratedNewJunction = true;
                    }
                    else
                    {
                        // needs to combine with an existing junction
                        Junction overlapJunction = (overlappingJunctions[0] as Junction);
                        // The merged junction gets this analyzer's connections followed by every
                        // connection of the overlapping one. The old junction is deleted only
                        // after the new one exists.
                        ConnectionObjectList allConnections = new ConnectionObjectList();
                        allConnections.AddRange(connections);

                        foreach (JunctionConnectionObject jco in overlapJunction.ConnectionObjects)
                        {
                            allConnections.Add(jco);
                        }
                        Junction newJunction;
                        select = this.buttedWall.CreateJunction(allConnections, this.junctionType, out newJunction);

                        // In this method, we just changed the junction type (JCT) to whichever the selected condition type is (because we're updating an existing junction).
                        // This is because in 1 specific case, SetJunctionTemplateTable could not find an appropriate template (see CreateJunction), no template
                        // was found and kept/converted the OverlapJunctionTemplate into/as a JunctionType.Nomal type.
                        // In order for the template to be chosen correctly that case has been modified accordingly.
                        // If this is an JunctionType.OverlapUnderThis, don't need this step, since all templates are Over This Type, so the TemplateTable should have been found,
                        // unless the junction is not intersecting the new set of conditions (humm? can this happen)? if so I'm trying to make sure the JCT is conditioned right:
                        if (this.junctionType == overlapJunction.JunctionType)
                        {
                            // When the types match, the merged junction takes the old junction's
                            // template selector, resolved against the job's junction simulator
                            // library, so the old template choice carries over.
                            newJunction.Properties.SetTemplateSelector(overlapJunction.Properties.TemplateSelector, (this.buttedWall.ContainingJob as ILibrarySettingsContainer).CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection);
                        }

                        // Deleted from the overlapping junction's own parent wall rather than from
                        // buttedWall.
                        this.DeleteJunctionFromWall(overlapJunction.ParentWall, overlapJunction);
                    }
                }
                else
                {
                    // multiple junctions overlap us - we'll be combining them all
                    thisConnGeneratedNewJunction = true;
                }

                // somehow we seem to have fallen into a bin, combine them all
                if (thisConnGeneratedNewJunction)
                {
                    // Split path: select starts true and is ANDed with each CreateJunction result,
                    // so one failed creation makes the whole result false.
                    select = true;
                    foreach (Junction j in overlappingJunctions)
                    {
                        // Each connection of an overlapping junction becomes its own
                        // one-connection junction of that junction's type, and any resulting fixed
                        // ladder is told to use its alternate form.
                        foreach (JunctionConnectionObject jco in j.ConnectionObjects)
                        {
                            ConnectionObjectList tempConns = new ConnectionObjectList();
                            tempConns.Add(jco);
                            Junction tempNewJ = null;
                            select &= this.buttedWall.CreateJunction(tempConns, j.JunctionType, out tempNewJ);

                            if (tempNewJ != null && tempNewJ.Template != null && tempNewJ.Template.IsFixedLadder)
                                tempNewJ.ForceFixedLadderToUseAlternate = true;
                        }

                        // The original junction is deleted from buttedWall after all of its
                        // connections have their own junctions.
                        this.DeleteJunctionFromWall(this.buttedWall, j);
                    }

                    Junction finalJunction;
                    // This analyzer's connections then form their own junction, also forced to the
                    // alternate form when its template is a fixed ladder.
                    select &= this.buttedWall.CreateJunction(this.connections, this.junctionType, out finalJunction);

                    if (finalJunction != null && finalJunction.Template != null && finalJunction.Template.IsFixedLadder)
                        finalJunction.ForceFixedLadderToUseAlternate = true;
                }
            }

            return select;
        }

        /// <summary>
        /// Always returns true, so a removal is always selected.
        /// </summary>
        private bool HandleRemovedConnection(Junction j)
        {
            /**
             * OS-2737 - There's a possibility we'll only want to update the junction locations during a "removal" and never remove any junction, but
             * for now just delete
             */

            this.HandleRemovedConnectionFromJunction(j);
            return true;
        }

        /// <summary>
        /// Decides whether the junction can follow the updated connection by shifting, or whether
        /// the connection must be removed and placed again. It finds the junction's stored copy of
        /// the connection and measures how far the start moved. It then checks, by junction type,
        /// that the connection still plays the same start, end or tee role. A width change, an
        /// unmatched connection or any other junction type falls through to removal and
        /// re-creation.
        /// </summary>
        private bool HandleUpdatedConnection(Junction j)
        {
            bool select = false;
            float delta = Units.ToleranceDistance;

            JunctionConnectionObject matchedConnection = null;
            foreach (JunctionConnectionObject jConn in j.ConnectionObjects)
            {
                // Matched by relative equality and the same primary side; the first hit wins.
                if (jConn.Equal(this.connection, Compare.RelativeEqual) == true && jConn.PrimarySide == this.connection.PrimarySide)
                {
                    matchedConnection = jConn;
                    break;
                }
            }

            WoodWall affectedWall = j.Parent as WoodWall;

            // switchConnections means the junction can follow by shifting. handleNocaseAceess
            // false means a branch below has already finished the work. updatedBlocksVisibility
            // false suppresses the shift.
            bool switchConnections = false;
            bool handleNocaseAceess = true;
            bool updatedBlocksVisibility = true;
            float shiftDistance = 0.0f;

            if (matchedConnection != null)
            {
                bool junctionIsTee = false;
                // For a multi-connection junction, junctionIsTee is true when the junction cannot
                // satisfy this connection. This call, like GetOverlappingJunctions, updates
                // combineRequiresNewFixedDoubleLadder whenever it finds a satisfying junction.
                if (j.ConnectionObjects.Count > 1)
                    junctionIsTee = !this.JunctionCanSatifyConnection(j, this.connection);
                bool hasMoreConnections = false;

                // hasMoreConnections is true when some junction other than j also overlaps this
                // connection.
                EntityCollection junctions = this.GetOverlappingJunctions(this.connection);
                if (junctions.Count > 1 || (junctions.Count == 1 && !junctions.Contains(j)))
                    hasMoreConnections = true;

                // Example: a stored start of 10.0 and a new start of 12.5 give a shift of 2.5,
                // applied to j further down if the role is unchanged.
                shiftDistance = this.connection.Start - matchedConnection.Start;

                //before checking the widths of the junction connections, make sure to update the junction location of the original connection obj
                matchedConnection.UpdateJunctionLocationInWall(this.buttedWall, this.buttingWall);

                // Only a change of position can be absorbed by shifting. A change of butting width
                // leaves switchConnections false.
                if (this.SameButtingWidth(matchedConnection, this.connection))
                {
                    switch (j.JunctionType)
                    {
                        case JunctionType.StartCorner:
                        case JunctionType.StartMidJunctionBreak:
                        case JunctionType.StartSideBreak:
                            // A start-type junction keeps this connection if it is itself a start
                            // connection. Otherwise, in a multi-connection junction, the first
                            // stored start connection decides. If the junction can satisfy this
                            // connection it is kept, but updatedBlocksVisibility turns false so no
                            // shift follows, and a real move marks the junction for width
                            // adjustment during fabrication instead.
                            switchConnections = this.IsStartConnection(this.connection);

                            if (!switchConnections && j.ConnectionObjects.Count > 1)
                            {
                                foreach (JunctionConnectionObject jco in j.ConnectionObjects)
                                {
                                    if (this.IsStartConnection(jco))
                                    {
                                        if (this.JunctionCanSatifyConnection(j, this.connection))
                                        {
                                            switchConnections = true;
                                            updatedBlocksVisibility = false; // not sure if this is needed in this instance, informed that there are no updated blocks since there might be more connection left				
                                            if (Math.Abs(shiftDistance) > Units.ToleranceDistance)
                                            {
                                                j.WidthAdjustDuringFabrication(true);
                                            }
                                        }
                                        // The scan stops at the first start connection, whether or
                                        // not the junction satisfied the new one.
                                        break;
                                    }
                                }
                            }

                            break;
                        case JunctionType.EndCorner:
                        case JunctionType.EndMidJunctionBreak:
                        case JunctionType.EndSideBreak:
                            // Mirror of the start case for end-type junctions.
                            switchConnections = this.IsEndConnection(this.connection);
                            if (!switchConnections && j.ConnectionObjects.Count > 1)
                            {
                                foreach (JunctionConnectionObject jco in j.ConnectionObjects)
                                {
                                    if (this.IsEndConnection(jco))
                                    {
                                        if (this.JunctionCanSatifyConnection(j, this.connection))
                                        {
                                            switchConnections = true;
                                            updatedBlocksVisibility = false; // not sure if this is needed in this instance, informed that there are no updated blocks since there might be more connection left				
                                            if (Math.Abs(shiftDistance) > Units.ToleranceDistance)
                                            {
                                                j.WidthAdjustDuringFabrication(true);
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                            break;
                        case JunctionType.Butting:
                            // A butting junction keeps a tee connection only if no other junction
                            // overlaps it and, when it has several connections, only if it also
                            // satisfies the connection.
                            switchConnections = this.IsTeeConnection(this.connection);
                            if (!switchConnections)
                            {
                                Junction cornerJunction;
                                JunctionConnectionObject oldConn;
                                int connIndex;
                                // A butting connection that now lands at a corner moves into the
                                // matching corner junction. The butting junction is deleted, the
                                // corner's old connection is swapped for this one and the corner
                                // is updated. handleNocaseAceess is then cleared so nothing below
                                // runs.
                                this.GetExistingCornerJunctionAndConnectionToReplace(out cornerJunction, out oldConn, out connIndex);
                                if (cornerJunction != null && oldConn != null)
                                {
                                    this.DeleteJunctionFromWall(affectedWall, j);
                                    this.ReplaceJunctionConnection(cornerJunction, this.connection, oldConn, connIndex);
                                    affectedWall.UpdateJunction(cornerJunction);
                                    select = true;
                                    handleNocaseAceess = false;
                                }
                            }
                            else if (switchConnections)
                            {
                                switchConnections = !junctionIsTee && !hasMoreConnections;
                            }
                            break;
                    }
                }
            }

            if (handleNocaseAceess)
            {
                if (switchConnections)
                {
                    // Shifts only for a move larger than tolerance, only for a junction not yet in
                    // ShiftedJunctions, and not when a multi-connection start or end junction
                    // turned updatedBlocksVisibility off. Example: a shift of 0.001 below
                    // tolerance selects nothing.
                    if ((Math.Abs(shiftDistance) > delta && !ShiftedJunctions.Contains(j)) && updatedBlocksVisibility)
                    {
                        select = true;
                        j.Shift(shiftDistance);
                        ShiftedJunctions.Add(j);
                    }
                }
                else
                {
                    // When the junction cannot follow, the connection is taken off it and placed
                    // anew, which can create, merge or split junctions.
                    select |= this.HandleRemovedConnection(j);
                    select |= this.HandleNewConnection();
                }
            }

            return select;
        }

        /// <summary>
        /// For a connection that moved to another wall: j, found on the butting wall, loses the
        /// connection, and the connection is then placed on the butted wall as new.
        /// </summary>
        private bool HandleUpdatedConnectionWithWallSwitch(Junction j)
        {
            this.HandleRemovedConnectionFromJunction(j);
            return this.HandleNewConnection();
        }

        /// <summary>
        /// The outcome depends on j's connection count. With one connection the junction is
        /// deleted. With more than two, this connection is dropped and the rest are either split or
        /// updated. Otherwise the other remaining connection gets a junction of its own.
        /// </summary>
        private void HandleRemovedConnectionFromJunction(Junction j)
        {
            WoodWall affectedWall = j.Parent as WoodWall;

            // is this the end of life?
            if (j.ConnectionObjects.Count == 1)
            {
                this.DeleteJunctionFromWall(affectedWall, j);
            }

            // is this a valid junction with more than one valid connection (does this ever even happen?)
            else if (j.ConnectionObjects.Count > 2)
            {
                j.RemoveConnectionObject(this.connection);

                // if we can't recover with just one junction, recreate as two
                ConnectionObjectList list1, list2;
                // If the remaining connections fall into two groups, the junction is replaced by
                // two junctions of this analyzer's type; otherwise it is only updated.
                if (this.BreakJunctionIntoTwo(j, out list1, out list2))
                {
                    this.DeleteJunctionFromWall(affectedWall, j);

                    affectedWall.CreateJunction(list1, this.junctionType);
                    affectedWall.CreateJunction(list2, this.junctionType);
                }
                else
                {
                    affectedWall.UpdateJunction(j);
                }
            }
            else
            {	// (j.ConnectionObjects.Count == 2)
                // recreate junction with remaining connection (even if its not visible?)
                ConnectionObjectList list = new ConnectionObjectList();
                // Only the first entry is compared. If it relatively equals this connection the
                // second is kept; otherwise the first is kept.
                list.Add((j.ConnectionObjects[0].Equal(this.connection, Compare.RelativeEqual)) ? j.ConnectionObjects[1] : j.ConnectionObjects[0]);

                // A survivor already marked Removed gets no junction, but the old junction is
                // deleted either way. A live survivor's new junction keeps the old type and
                // template selector.
                if (list[0].Status != ConnectionStatus.Removed)
                {
                    Junction newJ;
                    affectedWall.CreateJunction(list, j.JunctionType, out newJ);
                    // pass the original template selector to the new junction
                    newJ.Properties.SetTemplateSelector(j.Properties.TemplateSelector, (affectedWall.ContainingJob as ILibrarySettingsContainer).CreateFromLibrary(typeof(JunctionSimulatorLibrary)) as JunctionSimulatorTemplateCollection);
                }

                this.DeleteJunctionFromWall(affectedWall, j);
            }
        }
        #endregion

        #region - Connection location manipulation methods -
        /// <summary>
        /// Re-evaluates every live connection of the given junction that does not join this
        /// analyzer's exact pair of walls. Each one is run through a nested analyzer as Removed and
        /// then through another as New, which drops it from its junction and places it again.
        /// Connections already Removed, and those joining the same two walls, are left alone.
        /// </summary>
        private void CleanUpSideBreakOrCornerJunctions(IJunction junction)
        {
            IWoodWall junctionWall = junction.ParentWall as IWoodWall;
            for (int i = 0; i < junction.ConnectionObjects.Count; i++)
            {
                ConnectionObject connObj = junction.ConnectionObjects[i];
                if (connObj.Status != ConnectionStatus.Removed)
                {
                    if (this.buttedWall != junctionWall || this.buttingWall != GetButtingWall(connObj))
                    {
                        connObj.Status = ConnectionStatus.Removed;
                        JunctionAnalyzer removedJA = new JunctionAnalyzer(junctionWall, connObj, this.intersectionProps);
                        removedJA.consolidateJunctions = this.consolidateJunctions;

                        removedJA.UpdateJunctions();

                        // The status is changed on the connection object itself, so the connection
                        // is left marked New after the cleanup.
                        connObj.Status = ConnectionStatus.New;
                        JunctionAnalyzer newJA = new JunctionAnalyzer(junctionWall, connObj, this.intersectionProps);
                        newJA.consolidateJunctions = this.consolidateJunctions;

                        newJA.UpdateJunctions();
                    }
                }
            }
        }

        /// <summary>
        /// ForceDeletion is set first so it is already in place when the wall starts the delete.
        /// </summary>
        private void DeleteJunctionFromWall(IWall wall, Junction j)
        {
            j.ForceDeletion = true;
            wall.InitiateEntityDelete(j);
        }

        /// <summary>
        /// Swaps the connection at oldConnIndex for newConn. Only end-type junctions move: they are
        /// shifted by the change in start and recorded in ShiftedJunctions, and only then is true
        /// returned. Example: old start 100 and new start 103 shift an end corner by 3; on a start
        /// corner nothing moves and false is returned.
        /// </summary>
        private bool ReplaceJunctionConnection(Junction existingJunction, JunctionConnectionObject newConn, JunctionConnectionObject oldConn, int oldConnIndex)
        {
            bool select = false;
            if (existingJunction.IsEndType() == true)
            {
                // Because these have an extra gap - we're going to anchor at the ladder unlike the others which are at the end
                float shiftDistance = newConn.Start - oldConn.Start;

                // Only do this if the shiftDistance is not a 0 move.  Moving by 0 will cause some templates mitering holes to clear the jco layout.
                if (Math.Abs(shiftDistance).IsNotZero(Units.ToleranceDistance))
                {
                    existingJunction.Shift(shiftDistance);
                    ShiftedJunctions.Add(existingJunction);

                    select = true;
                }
            }

            // Removal is by position, so the index must still match the junction's current
            // connection list.
            existingJunction.ConnectionObjects.RemoveAt(oldConnIndex);
            existingJunction.AddConnectionObject(newConn);

            return select;
        }

        /// <summary>
        /// Finds oldConn in the junction with == and delegates. When it is absent nothing changes
        /// and false is returned.
        /// </summary>
        private bool ReplaceJunctionConnection(Junction junc, JunctionConnectionObject newConn, JunctionConnectionObject oldConn)
        {
            int oldConnIndex = -1;
            for (int i = 0; i < junc.ConnectionObjects.Count; i++)
            {
                if (oldConn == junc.ConnectionObjects[i])
                {
                    oldConnIndex = i;
                    break;
                }
            }

            return (oldConnIndex < 0) ? false : this.ReplaceJunctionConnection(junc, newConn, oldConn, oldConnIndex);
        }

        /// <summary>
        /// Compares span lengths only, ignoring position. Example: spans 10 to 13.5 and 40 to 43.5
        /// match, so a moved connection of the same width still pairs with its stored copy.
        /// </summary>
        private bool SameButtingWidth(JunctionConnectionObject jco1, JunctionConnectionObject jco2)
        {
            float len1 = Math.Abs(jco1.End - jco1.Start);
            float len2 = Math.Abs(jco2.End - jco2.Start);

            return (Math.Abs(len1 - len2) <= Units.ToleranceDistance);
        }

        #endregion

        #region - Collection update methods -
        /// <summary>
        /// Returns the first start-type junction on the butted wall for a start connection, the
        /// first end-type junction for an end connection, and null for anything else, including tee
        /// connections.
        /// </summary>
        private Junction GetExistingCornerJunction(JunctionConnectionObject jco)
        {
            Junction foundCornerJunction = null;
            if (this.IsStartConnection(jco))
            {
                foreach (Junction j in this.buttedWall.Junctions)
                {
                    if (j.IsStartType())
                    {
                        foundCornerJunction = j;
                        break;
                    }
                }
            }
            else if (this.IsEndConnection(jco))
            {
                foreach (Junction j in this.buttedWall.Junctions)
                {
                    if (j.IsEndType())
                    {
                        foundCornerJunction = j;
                        break;
                    }
                }
            }

            return foundCornerJunction;
        }

        /// <summary>
        /// Pairs that corner with the first connection in it having the same butting width and
        /// primary side as the primary connection. When there is no corner, or no such connection,
        /// replaceConn is null and replaceIndex is -1, although existingJunction may still be set.
        /// </summary>
        private void GetExistingCornerJunctionAndConnectionToReplace(out Junction existingJunction, out JunctionConnectionObject replaceConn, out int replaceIndex)
        {
            existingJunction = this.GetExistingCornerJunction(this.connection);
            replaceConn = null;
            replaceIndex = -1;

            if (existingJunction != null)
            {
                for (int i = 0; i < existingJunction.ConnectionObjects.Count; i++)
                {
                    JunctionConnectionObject oldConn = existingJunction.ConnectionObjects[i] as JunctionConnectionObject;
                    if (this.SameButtingWidth(oldConn, this.connection) && oldConn.PrimarySide == this.connection.PrimarySide)
                    {
                        replaceIndex = i;
                        replaceConn = oldConn;
                        return;
                    }
                }
            }
        }

        private bool IsStartConnection(JunctionConnectionObject jco)
        {
            return this.buttedWall.IsStartCornerJunctionConnection(jco);
        }

        private bool IsEndConnection(JunctionConnectionObject jco)
        {
            return this.buttedWall.IsEndCornerJunctionConnection(jco);
        }

        private bool IsTeeConnection(JunctionConnectionObject jco)
        {
            return this.buttedWall.IsTeeingJunctionConnection(jco);
        }

        /// <summary>
        /// Collects junctions that could absorb the connection. Each must have a template, must not
        /// be manually input, must not be fabricated in place, and must pass
        /// JunctionCanSatifyConnection, which sets combineRequiresNewFixedDoubleLadder as it goes.
        /// </summary>
        private EntityCollection GetOverlappingJunctions(JunctionConnectionObject jco)
        {
            EntityCollection overlappingJunctions = new EntityCollection();

            foreach (Junction j in this.buttedWall.Junctions)
            {
                if (j.Template != null && !j.IsManuallyInput)
                {
                    if (j.Template.JunctionProperties.Location != JunctionFabricationLocation.InPlace
                        && JunctionCanSatifyConnection(j, jco))
                    {
                        overlappingJunctions.Add(j);
                    }
                }
            }
            return overlappingJunctions;
        }

        /// <summary>
        /// Grows a first group from the first connection by repeatedly moving in any other
        /// connection that overlaps a group member within nailing tolerance, or that reaches into
        /// the junction's extents. True means some connections were never drawn in and form the
        /// second group. Example with tolerance 0.5: spans 0 to 4 and 3 to 7 join, while 20 to 24
        /// joins only if it reaches into the extents.
        /// </summary>
        private bool BreakJunctionIntoTwo(Junction j, out ConnectionObjectList connections1, out ConnectionObjectList connections2)
        {
            connections1 = new ConnectionObjectList();
            connections2 = new ConnectionObjectList();

            for (int index = 0; index < j.ConnectionObjects.Count; index++)
            {
                if (index == 0)
                    connections1.Add(j.ConnectionObjects[index]);
                else
                    connections2.Add(j.ConnectionObjects[index]);
            }
            // With zero or one connection there is nothing to split, so false is returned, though
            // both lists are still assigned.
            if (j.ConnectionObjects.Count > 1)
            {
                bool keepGoing = true;
                while (keepGoing)
                {
                    keepGoing = false;
                    for (int index = 0; index < connections2.Count; index++)
                    {
                        if (this.CollectionOverlapsConnection(connections1, connections2[index]) || this.ConnectionOverlapsExtents(j, connections2[index]))
                        {
                            connections1.Add(connections2[index]);
                            connections2.RemoveAt(index);
                            keepGoing = true;
                            // The scan restarts after each move because RemoveAt shifts the later
                            // indexes.
                            break;
                        }
                    }
                }

                if (connections2.Count > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Anything that is not a JunctionConnectionObject overlaps nothing.
        /// </summary>
        private bool CollectionOverlapsConnection(ConnectionObjectList coll, ConnectionObject connObj)
        {
            bool select = false;

            if (connObj is JunctionConnectionObject)
            {
                JunctionConnectionObject jco = connObj as JunctionConnectionObject;
                select = this.CollectionOverlapsConnection(coll, jco);
            }

            return select;
        }

        /// <summary>
        /// Both spans are widened by nailing tolerance and compared as closed intervals, so
        /// touching counts. Members relatively equal to the tested connection are skipped. Example:
        /// test 10 to 14 and member 14.5 to 18 with tolerance 0.5; 14.0 is not above 14.5, so they
        /// overlap.
        /// </summary>
        private bool CollectionOverlapsConnection(ConnectionObjectList coll, JunctionConnectionObject testJCO)
        {
            bool select = false;

            float epsilon = intersectionProps.NailingTolerance;
            float testLo = testJCO.Start - epsilon, testHi = testJCO.End + epsilon;

            foreach (ConnectionObject connObj in coll)
            {
                if (connObj is JunctionConnectionObject)
                {
                    JunctionConnectionObject jco = connObj as JunctionConnectionObject;
                    if (!testJCO.Equal(jco, Compare.RelativeEqual))
                    {
                        float jcoLo = jco.Start - epsilon, jcoHi = jco.End + epsilon;
                        if (!(jcoLo > testHi) && !(jcoHi < testLo))
                        {
                            select = true;
                            break;
                        }
                    }
                }
            }

            return select;
        }

        // checks to see if a simple and default junction can satisfy a new connection, not consolidate-able junctions (like ladders)
        private bool JunctionCanSatifyConnection(Junction j, JunctionConnectionObject testJCO)
        {
            // Builds properties for the test connection alone with this analyzer's junction type,
            // so both the junction and the candidate need a template. Compatible types whose spans
            // overlap or abut within tolerance succeed if the junction's maximum width covers
            // their union.
            bool select = false;
            #region - visible transition overhang
            ConnectionObjectList connObjList = new ConnectionObjectList();
            connObjList.Add(testJCO);
            JunctionProperties testProps = this.buttedWall.CreateJunctionProperties(this.junctionType, connObjList);

            // One stud pack wide: stud ply times the stud material's actual width, so 2 plies of
            // 1.5 give 3.0. Fixed-ladder spans are padded by this on each side.
            float blockSize = this.buttedWall.Properties.CommonStudProps.StudPly * this.buttedWall.Properties.MaterialProperties.StudMaterialPicker.SelectedInstanceMaterial.ActualWidth;
            #endregion

            #region - Check for any ladder interlocking
            if (j.Template == null || testProps.Template == null)	// there are cases where the template is null
                return false;
            // Starts inverted so the first connection sets both bounds. With no connections they
            // stay at float.MaxValue and float.MinValue, and the loop below does not run.
            float jAbsoluteMinimum = float.MaxValue;
            float jMaximum = float.MinValue;

            foreach (JunctionConnectionObject connObj in j.ConnectionObjects)
            {
                // Look across any of the existing connections
                jAbsoluteMinimum = Math.Min(connObj.Start - this.intersectionProps.NailingTolerance, jAbsoluteMinimum);
                jMaximum = Math.Max(connObj.End + this.intersectionProps.NailingTolerance, jMaximum);
            }

            foreach (ConnectionObject otherConnObj in j.ConnectionObjects)
            {
                if (otherConnObj is JunctionConnectionObject)
                {
                    //First Determine new JunctionMin, Max and AbsoluteMin
                    JunctionConnectionObject connObj = otherConnObj as JunctionConnectionObject;

                    float connObjNewMin = 0.0f;
                    float testJCOMaximum = 0.0f;
                    bool requiresNewLadder = false;

                    // It's possible we'll have 4 separate junctions here, but we'll find and consume 2 of them since the way ladders work
                    if (j.Properties.Template.IsFixedLadder && testProps.Template.IsFixedLadder)
                    {
                        // pin the Start and End junctions to the extents of the wall before trying to get the nearest studs
                        float junctionStart = connObj.Start - this.intersectionProps.NailingTolerance < this.buttedWall.WallRegions.StartMostX
                                                                ? this.buttedWall.WallRegions.StartMostX : connObj.Start - this.intersectionProps.NailingTolerance;

                        float junctionEnd = connObj.End + this.intersectionProps.NailingTolerance > this.buttedWall.WallRegions.EndMostX
                                                                ? this.buttedWall.WallRegions.EndMostX : connObj.End + this.intersectionProps.NailingTolerance;

                        // These overwrite the junction-wide span from the loop above with this
                        // stored connection's snapped span, so each fixed-ladder pass compares a
                        // single stored connection with the test connection.
                        this.buttedWall.GetNearestStartStudLocation(junctionStart, out jAbsoluteMinimum);
                        this.buttedWall.GetNearestEndStudLocation(junctionEnd, out jMaximum);

                        // Per OS25-2409, we've implemented the ability to control where extra layers are supposed to end on FL's, they end at the end of the framing (and there's nothing
                        // we can do about it).  They may end up making us wonder why connections may not be happy, and that may this.combineRequiresNewFixedDoubleLadder
                        // flag getting set, but thats okay, the alternative means some lamination (beyond the FL itself) may be lost

                        float testStart = testJCO.Start - this.intersectionProps.NailingTolerance < this.buttedWall.WallRegions.StartMostX
                                                                ? this.buttedWall.WallRegions.StartMostX : testJCO.Start - this.intersectionProps.NailingTolerance;
                        float testEnd = testJCO.End + this.intersectionProps.NailingTolerance > this.buttedWall.WallRegions.EndMostX
                                                                ? this.buttedWall.WallRegions.EndMostX : testJCO.End + this.intersectionProps.NailingTolerance;

                        this.buttedWall.GetNearestStartStudLocation(testStart, out connObjNewMin);
                        this.buttedWall.GetNearestEndStudLocation(testEnd, out testJCOMaximum);

                        // A new ladder is needed when either snapped end of the test connection
                        // differs from the stored connection's end by more than tolerance.
                        // HandleNewConnection later reads this through
                        // combineRequiresNewFixedDoubleLadder.
                        requiresNewLadder = Math.Abs(connObjNewMin - jAbsoluteMinimum) > Units.ToleranceDistance ||
                                                                    Math.Abs(testJCOMaximum - jMaximum) > Units.ToleranceDistance;

                        //preset max and min for fixed ladder to cover the entire area affected by the connection object
                        jAbsoluteMinimum -= blockSize;
                        jMaximum += blockSize;
                        connObjNewMin -= blockSize;
                        testJCOMaximum += blockSize;
                    }
                    else
                    {
                        // Here the junction-wide span from the first loop is kept and only the
                        // test span is widened, so the result does not depend on which stored
                        // connection is visited.
                        connObjNewMin = testJCO.Start - this.intersectionProps.NailingTolerance;
                        testJCOMaximum = testJCO.End + this.intersectionProps.NailingTolerance;
                    }


                    // so we can either be saitisfying the same type of junctions, or switching types
                    // but...if I'm a fixed ladder, and a corner is placed over me, I can satisfy corner changes, etc.
                    if (this.junctionType == j.JunctionType
                        || ((j.IsCornerType && this.junctionType == JunctionType.Normal) ||
                            (j.IsStartType() && (this.junctionType == JunctionType.StartCorner || this.junctionType == JunctionType.StartMidJunctionBreak || this.junctionType == JunctionType.StartSideBreak)) ||
                            (j.IsEndType() && (this.junctionType == JunctionType.EndCorner || this.junctionType == JunctionType.EndMidJunctionBreak || this.junctionType == JunctionType.EndSideBreak))))
                    {
                        // The type check above accepts the same type, a corner junction taking a
                        // Normal connection, and a start or end junction taking any start or end
                        // type respectively. Spans are laid on the x axis so LineSeg.Overlap can
                        // compare them.
                        LineSeg overlapLine = new LineSeg(new FPoint(jAbsoluteMinimum, 0), new FPoint(jMaximum, 0));
                        LineSeg connectionLine = new LineSeg(new FPoint(connObjNewMin, 0), new FPoint(testJCOMaximum, 0));

                        float minimum = Math.Min(jAbsoluteMinimum, connObjNewMin);
                        float maximum = Math.Max(jMaximum, testJCOMaximum);

                        // Touching spans also pass: a junction span ending at 10.0 and a test span
                        // starting at 10.0 meet the explicit end-to-start test.
                        if (overlapLine.Overlap(connectionLine, Units.ToleranceDistance) || Math.Abs(jAbsoluteMinimum - testJCOMaximum) < Units.ToleranceDistance || Math.Abs(jMaximum - connObjNewMin) < Units.ToleranceDistance)
                        {
                            // The first junction that can cover the union sets the ladder flag,
                            // returns true and stops the scan.
                            if (j.CanMaximumWidthSatisfy(minimum, maximum))
                            {
                                this.combineRequiresNewFixedDoubleLadder = requiresNewLadder;
                                select = true;
                                break;
                            }
                        }
                    }
                }
            }
            #endregion
            return select;
        }

        /// <summary>
        /// True when either widened endpoint lies strictly inside the junction's extents. Example
        /// with tolerance 0 and extents 10 to 20: 15 to 30 is true, while 5 to 25, which contains
        /// the extents, and 20 to 30, which only touches them, are false.
        /// </summary>
        private bool ConnectionOverlapsExtents(Junction j, JunctionConnectionObject testJCO)
        {
            float eps = this.intersectionProps.NailingTolerance;
            float mlo = testJCO.Start - eps, mhi = testJCO.End + eps;
            float xlo, xhi;

            j.Extents(out xlo, out xhi);

            return mlo > xlo && mlo < xhi || mhi > xlo && mhi < xhi;
        }

        /// <summary>
        /// Anything that is not a JunctionConnectionObject never overlaps.
        /// </summary>
        private bool ConnectionOverlapsExtents(Junction j, ConnectionObject connObj)
        {
            bool select = false;

            if (connObj is JunctionConnectionObject)
            {
                JunctionConnectionObject jco = connObj as JunctionConnectionObject;
                select = this.ConnectionOverlapsExtents(j, jco);
            }

            return select;
        }

        #endregion

        #region - utility functions -

        /// <summary>
        /// Returns whichever side of the connection is not buttedWall; if neither side is
        /// buttedWall, Supported is returned. Both sides are cast to IWall.
        /// </summary>
        private IWall GetButtingWall(ConnectionObject connection)
        {
            if (connection.Supported == this.buttedWall)
                return (IWall)connection.Supporter;
            else
                return (IWall)connection.Supported;
        }

        /// <summary>
        /// Matches on the same Supported and Supporter objects and on start and end within
        /// tolerance, ignoring status and side. A null list matches nothing.
        /// </summary>
        private bool ConnectionAlreadyHandled(List<IJunction> junctionsToCheck)
        {
            bool select = false;
            if (junctionsToCheck != null)
            {
                foreach (IJunction j in junctionsToCheck)
                {
                    foreach (JunctionConnectionObject jco in j.ConnectionObjects)
                    {
                        if (jco.Supported == this.connection.Supported && jco.Supporter == this.connection.Supporter &&
                            Math.Abs(jco.Start - this.connection.Start) < Units.ToleranceDistance &&
                            Math.Abs(jco.End - this.connection.End) < Units.ToleranceDistance)
                        {
                            select = true;
                            break;
                        }
                    }

                    if (select == true)
                        break;
                }
            }
            return select;
        }

        /// <summary>
        /// Returns true if the oldConn could be replaced with the newConn (all data equal, except update flags)
        /// </summary>
        /// <param name="oldConn"></param>
        /// <param name="newConn"></param>
        /// <returns></returns>
        private bool AreReplaceableConnection(JunctionConnectionObject oldConn, JunctionConnectionObject newConn)
        {
            if (oldConn != null && newConn != null)
            {
                float eps = Daldaren.Shared.Units.ToleranceDistance;
                if (oldConn.Status == ConnectionStatus.Removed
                    && newConn.Status == ConnectionStatus.New
                    && oldConn.PrimarySide == newConn.PrimarySide
                    && (oldConn.Supported == newConn.Supported || oldConn.Supporter == newConn.Supporter)
                    && FloatingPointExtensions.IsEqual(oldConn.Start, newConn.Start, eps)
                    && FloatingPointExtensions.IsEqual(oldConn.End, newConn.End, eps))
                {
                    // Sharing either Supported or Supporter passes the field checks, but the final
                    // decision rests on the stricter AbsoluteEqual comparison.
                    return oldConn.Equal(newConn, Compare.AbsoluteEqual);
                }
            }
            return false;
        }

        #endregion
    }
}
