/*
 * Holds a fixed, static registry of association profiles linking a parent table to a child table
 * through an association table, with an optional sequence field. The static constructor registers
 * every profile through AddAssociation, which indexes each one twice: by its (parent, child) pair
 * for TryGetProfile and by parent for HasAssociations and GetProfilesFromParent.
 * FilterAssociations then uses a profile to pick a parent entity's associated items for that child
 * table, in sequence order when the profile is sequenced.
 */
namespace LormeNix.Reporting.RawDataAccess.Schema
{
    using System;
    using System.Collections.Generic;
    using LormeNix.Reporting.RawDataAccess.Data;
    using LormeNix.Reporting.RawDataAccess.Serialization;
    using LormeNix.Reporting.RawDataAccess.Sql;

    internal static class AssociationHelper
    {
        /// <summary>
        /// Keyed by (parent table, child table). Dictionary.Add throws on a repeated pair, so each
        /// pair may be registered only once.
        /// </summary>
        private static Dictionary<Tuple<SqlIdentifier, SqlIdentifier>, AssociationProfile> _profilesByIds;
        /// <summary>
        /// One parent can map to several profiles, one for each child table it is associated with.
        /// </summary>
        private static MultiMap<SqlIdentifier, AssociationProfile> _profilesByParent;

        /// <summary>
        /// Shared, zero-length result that FilterAssociations returns when nothing matches. Callers
        /// must not try to add to it, because arrays are fixed size.
        /// </summary>
        private static readonly Association[] _emptyAssociations;
        private static readonly IComparer<Association> _compareBySequence;

        static AssociationHelper()
        {
            _emptyAssociations = new Association[0];
            _compareBySequence = new CompareBySequence();

            _profilesByIds = new Dictionary<Tuple<SqlIdentifier, SqlIdentifier>, AssociationProfile>();
            _profilesByParent = new MultiMap<SqlIdentifier,AssociationProfile>();

            // Each of these three registrations passes "Sequence" as the sequence field. A
            // duplicate parent/child pair here would make the static constructor throw.
            AddAssociation( "[ReportMgmt].[ReportBlockCategoryReportBlocks]", "[ReportMgmt].[ReportBlockCategories]", "ReportBlockCategoriesId", "[ReportMgmt].[ReportBlocks]", "ReportBlocksId", "Sequence" );

            AddAssociation( "OutputSchemeCatRelations", "OutputSchemeCategories", "OutputSchemeCategoriesId", "OutputSchemes", "OutputSchemesId", "Sequence" );
            AddAssociation( "ReportDefinitionCatRelations", "ReportDefinitionCategories", "ReportDefinitionCategoriesId", "ReportDefinitions", "ReportDefinitionsId", "Sequence" );
        }

        public static bool TryGetProfile( SqlIdentifier parentTable, SqlIdentifier childTable, out AssociationProfile profile )
        {
            Tuple<SqlIdentifier, SqlIdentifier> key = new Tuple<SqlIdentifier, SqlIdentifier>( parentTable, childTable );
            return _profilesByIds.TryGetValue( key, out profile );
        }

        public static bool HasAssociations( SqlIdentifier parentTableId )
        {
            return _profilesByParent.ContainsKey( parentTableId );
        }

        public static IEnumerable<AssociationProfile> GetProfilesFromParent( SqlIdentifier parentTableId ) 
        {
            return _profilesByParent[parentTableId];
        }

        /// <summary>
        /// A null parent, or a parent with no items for the profile's child table, returns the
        /// shared empty array. The list is only allocated once the first match is found.
        /// </summary>
        public static IList<Association> FilterAssociations( PackageEntity parent, AssociationProfile profile )
        {
            List<Association> associations = null;
            if (parent != null)
            {
                foreach (Association association in parent.AssociatedItems)
                {
                    // only add association if they correspond to the correct child
                    if (association.ChildTableId == profile.ChildTableId)
                    {
                        if (associations == null)
                        {
                            associations = new List<Association>();
                        }
                        associations.Add( association );
                    }
                }
            }

            if (associations == null)
            {
                return _emptyAssociations;
            }

            // List.Sort is not stable, so associations with equal Sequence values may come back in
            // any relative order.
            if (profile.IsSequenced)
            {
                // sort by sequence
                associations.Sort( _compareBySequence );
            }

            return associations;
        }

        /// <summary>
        /// Registers a profile with a null sequence field.
        /// </summary>
        private static AssociationProfile AddAssociation( string associationTable, string parentTable, string parentField, string childTable, string childField )
        {
            return AddAssociation( associationTable, parentTable, parentField, childTable, childField, null );
        }

        private static AssociationProfile AddAssociation( string associationTable, string parentTable, string parentField, string childTable, string childField, string sequenceField )
        {
            AssociationProfile profile = new AssociationProfile(parentTable, parentField, childTable, childField, associationTable, sequenceField);

            Tuple<SqlIdentifier, SqlIdentifier> key = new Tuple<SqlIdentifier,SqlIdentifier>( profile.ParentTableId, profile.ChildTableId );
            // Adding to both indexes keeps them in step. A duplicate key throws here, before the
            // profile reaches the by-parent map.
            _profilesByIds.Add( key, profile );
            _profilesByParent.Add( profile.ParentTableId, profile );

            return profile;
        }

        private class CompareBySequence : IComparer<Association>
        {
            #region IComparer<Association> members

            /// <summary>
            /// Orders associations by ascending Sequence.
            /// </summary>
            public int Compare(Association lhs, Association rhs)
            {
                return lhs.Sequence.CompareTo(rhs.Sequence);
            }

            #endregion
        }
    }
}
