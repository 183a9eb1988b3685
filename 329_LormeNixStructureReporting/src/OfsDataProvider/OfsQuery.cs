/*
 * Provides the base for report queries: GatherData resolves which data-context parts a query
 * should see and hands them to the subclass's Run, which fills the given table. Part resolution
 * prefers parts of the subclass's PreferredReportingType and otherwise falls back through
 * OfsContextManager lookups on the child-most and external parts. Static caches of tables and
 * objects, shared by all subclasses, let queries reuse work keyed by the set of entity and job IDs
 * in the context until ClearCachedData empties them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Structure.Reporting.Panel.OfsDataProvider.ReportingData;

namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    public abstract class OfsQuery : ILayoutDataSet
    {
        private LormeNixOutputParameterCollection parameters = new LormeNixOutputParameterCollection();
        public const bool HandledByMasterDataSet = true;

        /// <summary>
        /// Identifies a cache entry by a set of Guids regardless of order: IDs [A, B] and [B, A]
        /// give the same hash and compare equal.
        /// </summary>
        protected class CachedTableID : IEquatable<CachedTableID>
        {
            private CachedTableID ()
            {
            }

            public CachedTableID ( IEnumerable<Guid> IDs )
            {
                partIDs = new List<Guid>( IDs );
            }

            public override int GetHashCode()
            {
                int hashCode = 0;
                foreach ( var partID in partIDs )
                {
                    // XOR does not depend on order, matching Equals, which also ignores order.
                    hashCode ^= partID.GetHashCode();
                }
                return hashCode;
            }
            
            /// <summary>
            /// Equal when both hold the same number of IDs and each ID of this instance appears
            /// somewhere in the other.
            /// </summary>
            public bool Equals ( CachedTableID other )
            {
                bool equal = false;
                if ( other.partIDs.Count == partIDs.Count )
                {
                    equal = true;
                    foreach ( var partID in partIDs )
                    {
                        if ( !other.partIDs.Contains( partID ) )
                        {
                            equal = false;
                            break;
                        }
                    }
                }
                return equal;
            }
            
            private readonly List<Guid> partIDs = new List<Guid>();
        }
        
        #region CachedTables
        /// <summary>
        /// Static, so every OfsQuery subclass reads and writes the same caches; one key may map to
        /// several tables of different types.
        /// </summary>
        private static readonly MultiMap<CachedTableID, IReportingTable> cachedTables = new MultiMap<CachedTableID, IReportingTable>();
        private static readonly Dictionary<string, object> cachedObjects = new Dictionary<string, object>();

        public static void ClearCachedData ()
        {
            cachedTables.Clear();
            cachedObjects.Clear();
        }

        protected static MultiMap<CachedTableID, IReportingTable> CachedTables { get { return cachedTables; } }
        protected static Dictionary<string, object> CachedObjects { get { return cachedObjects; } }

        /// <summary>
        /// Returns the first table under the key that is a T, or default(T), which is null for
        /// reference types, when none matches.
        /// </summary>
        protected static T GetCachedTable<T>(CachedTableID id) where T: IReportingTable
        {
            if ( CachedTables.ContainsKey( id ) )
            {
                foreach ( var table in CachedTables.GetValues( id ) )
                {
                    if ( table is T )
                    {
                        return (T)table;
                    }
                }
            }
            return default(T);
        }

        /// <summary>
        /// Entity parts add their IEntityID.ID and job parts their job ID; parts of any other kind
        /// add nothing to the key.
        /// </summary>
        protected CachedTableID GetContextPartID(IEnumerable<DataContextPart> parts)
        {
            List<Guid> thePartsID = new List<Guid>();
            foreach(var part in parts)
            {
                if(part.ApplicationData is Daldaren.ServiceInterfaces.IEntity)
                {
                    thePartsID.Add(((part.ApplicationData as Daldaren.ServiceInterfaces.IEntity) as Daldaren.Interfaces.IEntityID).ID);
                }
                else if(part.ApplicationData is Daldaren.ServiceInterfaces.IJob)
                {
                    thePartsID.Add((part.ApplicationData as Daldaren.ServiceInterfaces.IJob).ID);
                }
            }

            return new CachedTableID(thePartsID);
        }
        #endregion

        #region ILayoutDataSet Members

        public abstract IReportingTable CreateTable();

        #endregion

        public LormeNixOutputParameterCollection Parameters 
        {
            get { return parameters; }
            set { parameters = value; }
        }

        protected abstract void Run( IReportingTable table, IEnumerable<DataContextPart> allParts );
        public abstract string ReportingEngineKey { get; }
        protected abstract IEnumerable<DataContextType> PreferredReportingType {get;}
        public virtual bool IsLicensed { get { return true; } }

        public IReportEnvironmentService ReportEnvironmentService { get; set; }

        public virtual bool ShouldFieldBeCompared (string fieldName, bool newJob )
        {
            return true;
        }

        /// <summary>
        /// Parts of a preferred type are used directly, only converted from external to internal
        /// when possible. Otherwise the child-most parts are tried with GetOtherAppSelectedParts,
        /// then the first external part, and last the child-most parts are converted or used as
        /// they are. Parts whose ContextType is Unknown are dropped from whichever result is
        /// chosen.
        /// </summary>
        internal static List<DataContextPart> GetContextData(IEnumerable<DataContextType> preferredTypes, ReadOnlyCollection<DataContextPart> parts)
        {
            IEnumerable<DataContextPart> allParts;
            List<DataContextPart> partsToUse = GetPreferredParts( parts, preferredTypes );
            if ( partsToUse.Count == 0 )
            {
                partsToUse = GetChildMostParts( parts );

                if ( !OfsContextManager.GetOtherAppSelectedParts( partsToUse, preferredTypes, out allParts ) )
                {
                    DataContextPart externalChildPart = GetChildMostExternalPart( parts );
                    if ( externalChildPart == null || !OfsContextManager.GetOtherAppSelectedParts( new DataContextPart[] { externalChildPart }, preferredTypes, out allParts ) )
                    {
                        IEnumerable<DataContextPart> newParts;
                        if ( OfsContextManager.ChangeExternalPartsToInternal( partsToUse, out newParts ) )
                        {
                            allParts = newParts;
                        }
                        else
                        {
                            allParts = partsToUse;
                        }
                    }
                }
            }
            else
            {
                IEnumerable<DataContextPart> newParts;
                if ( OfsContextManager.ChangeExternalPartsToInternal( partsToUse, out newParts ) )
                {
                    allParts = newParts;
                }
                else
                {
                    allParts = partsToUse;
                }
            }

            return allParts.Where( part => part.ContextType != DataContextType.Unknown ).ToList();
        }

        public void GatherData( IReportingTable table, ReadOnlyCollection<DataContextPart> dataContexts )
        {
            // A null context list goes straight to Run, so Run implementations must accept null
            // parts.
            if(dataContexts == null)
            {
                Run(table, dataContexts);
                return;
            }
            IEnumerable<DataContextPart> allParts = GetContextData(PreferredReportingType, dataContexts);
            
            Run(table, allParts);

        }

        /// <summary>
        /// Keeps only parts from another data provider and returns the first of them in input
        /// order, or null when there are none.
        /// </summary>
        private static DataContextPart GetChildMostExternalPart ( IEnumerable<DataContextPart> dataContexts )
        {
            List<DataContextPart> parts = new List<DataContextPart>( dataContexts );
            foreach ( DataContextPart part in dataContexts )
            {
                if ( !OfsContextManager.PartFromAnotherDataProvider( part ) )
                {
                    parts.Remove( part );
                }
            }

            if ( parts.Count > 0 )
            {
                return parts[ 0 ];
            }

            return null;
        }

        /// <summary>
        /// Removes each part that is the Parent of another part in the input, leaving the leaves:
        /// for a Job, a Bundle whose Parent is the Job and a Panel whose Parent is the Bundle, only
        /// the Panel remains.
        /// </summary>
        private static List<DataContextPart> GetChildMostParts ( IEnumerable<DataContextPart> dataContexts )
        {
            List<DataContextPart> parts = new List<DataContextPart>( dataContexts );
            DataContextPart lastPart = null;
            foreach ( DataContextPart part in dataContexts )
            {
                if ( part.Parent == null )
                {
                    lastPart = part;
                    continue;
                }

                if( parts.Contains( part.Parent ) )
                {
                    parts.Remove( part.Parent );
                }
            }

            // If removal emptied the list, falls back to the last root part seen; when no part
            // had a null Parent, the list stays empty.
            if (parts.Count == 0 && lastPart != null)
            {
                parts.Add(lastPart);
            }

            return parts;
        }

        /// <summary>
        /// Keeps input order; an empty result sends GetContextData down its fallback path.
        /// </summary>
        private static List<DataContextPart> GetPreferredParts ( IEnumerable<DataContextPart> dataContexts, IEnumerable<DataContextType> preferredTypes )
        {
            List<DataContextPart> parts = new List<DataContextPart>();
            foreach ( DataContextPart part in dataContexts )
            {
                if ( preferredTypes.Contains( part.ContextType ) == true )
                {
                    parts.Add( part );
                }
            }

            return parts;
        }
    }
}
