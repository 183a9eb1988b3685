/*
 * Business component for WorkStation entities. It applies one name rule on both insert and update
 * and offers a workstation-in-use check through its CustomFunction dispatcher. Validation queries
 * the WorkStationDAC held by the base class, and the broken rules carry resource message text
 * directly rather than keys.
 */
using System;
using System.Collections.Generic;

using LormeNix.Administration.BusinessEntities.WorkStations;
using LormeNix.Administration.DataAccess.WorkStations;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.BC;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessLogic.WorkStations
{
    public class WorkStationBC : RootEntityBC<WorkStation>
    {
        #region Custom Function Enum

        public enum CustomFunction
        {
            CheckWorkstationInUse
        }

        #endregion

        #region Properties

        /// <summary>
        /// Uses an as-cast, so a DAC of another type yields null and then throws
        /// NullReferenceException on first use.
        /// </summary>
        private new WorkStationDAC MyDAC
        {
            get
            {
                return base.DAC as WorkStationDAC;
            }
        }

        #endregion

        #region ICustomFunctionEnabled Members

        public override object ExecuteCustomFunction( Enum customFunction, object[] parameters )
        {
            // Rejects enums other than this class's CustomFunction before the cast.
            VerifyCustomFunction<CustomFunction>( customFunction );

            return ExecuteCustomFunction( ( CustomFunction )customFunction, parameters );
        }

        public object ExecuteCustomFunction( CustomFunction customFunction, object[] parameters )
        {
            object result = null;
            switch( customFunction )
            {
                case CustomFunction.CheckWorkstationInUse:
                    // Expects a single Guid, which is passed to the DAC unchanged.
                    VerifyParameters<Guid>(customFunction, parameters);
                    result = ( DAC as WorkStationDAC ).CheckWorkstationInUse((Guid)parameters[0]);
                    break;
                default:
                    VerifyNotImplementedFunction( customFunction );
                    break;
            }

            return result;
        }

        #endregion

        public override List<BrokenRule> ValidateForDatabaseInsert( BaseEntity entity )
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            WorkStation workStation = entity as WorkStation;

            // A null or non-WorkStation entity yields an empty list, since the check does nothing
            // for null.
            CheckForUniquenessOfWorkStationName(brokenRules, workStation);

            return brokenRules;
        }

        /// <summary>
        /// Check Direct Mapped Work Station Name for Uniqueness
        /// </summary>
        private void CheckForUniquenessOfWorkStationName( List<BrokenRule> brokenRules, WorkStation workStation )
        {
            if( workStation != null )
            {
                // Rejects null, empty and whitespace-only names. "   " trims to "" and gets the
                // blank-name rule, and the uniqueness query is then skipped.
                if( string.IsNullOrEmpty( workStation.Name ) || string.IsNullOrEmpty( workStation.Name.Trim() ) )
                {
                    brokenRules.Add( new BrokenRule( Resource.WorkStation_NoBlankNameMessage, null, null ) );
                }
                else
                {
                    // System-defined workstations skip the uniqueness query. Others pass their own
                    // Id, so their stored row does not count as a duplicate.
                    if( ( !workStation.IsSystemDefined ) && ( !MyDAC.IsWorkStationNameUnique( workStation.Name, workStation.Id ) ) )
                    {
                        brokenRules.Add( new BrokenRule( Resource.WorkStation_UniqueNameMessage, null, null ) );
                    }
                }
            }
        }

        public override List<BrokenRule> ValidateForDatabaseUpdate( BaseEntity entity )
        {
            List<BrokenRule> brokenRules = new List<BrokenRule>();
            WorkStation workStation = entity as WorkStation;
            // Update runs the same name check as insert.
            CheckForUniquenessOfWorkStationName(brokenRules, workStation);
            return brokenRules;
        }
    }
}
