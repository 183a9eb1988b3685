/*
 * Base for data access over a join table that links parent ids to child ids, optionally with an
 * ordering column. The constructor keeps the accessor, the join table's schema and the association
 * profile. It then turns the profile's parent, child and sequence field names into column indexes
 * once, so subclasses address columns by position. Subclasses implement reading, inserting and
 * deleting links, each expressed as a map from parent id to its child ids.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.RawDataAccess.Properties;
using LormeNix.Reporting.RawDataAccess.Schema;
using LormeNix.Reporting.RawDataAccess.Serialization;

namespace LormeNix.Reporting.RawDataAccess.Sql
{
    internal abstract class AssociationDac
    {
        #region Members

        private DatabaseAccessor _database;
        private TableSchema _associationSchema;
        private AssociationProfile _profile;
        private int _parentIdFieldIndex;
        private int _childIdFieldIndex;
        private int _sequenceFieldIndex;

        #endregion

        #region Properties and Accessors

        protected DatabaseAccessor Database
        {
            get
            {
                return _database;
            }
        }

        public TableSchema AssociationSchema
        {
            get
            {
                return _associationSchema;
            }
        }

        protected AssociationProfile Profile
        {
            get
            {
                return _profile;
            }
        }

        public int ParentIdFieldIndex
        {
            get
            {
                return _parentIdFieldIndex;
            }
        }

        public int ChildIdFieldIndex
        {
            get
            {
                return _childIdFieldIndex;
            }
        }

        protected int SequenceFieldIndex
        {
            get
            {
                return _sequenceFieldIndex;
            }
        }

        #endregion

        #region Constructor/Factory Method

        /// <summary>
        /// Column lookups run here, so a profile that names a column the join table lacks fails at
        /// construction rather than at the first query.
        /// </summary>
        public AssociationDac(DatabaseAccessor database, TableSchema joinTableSchema, AssociationProfile profile)
        {
            _database = database;
            _associationSchema = joinTableSchema;
            _profile = profile;

            _parentIdFieldIndex = ResolveField(_profile.AssociationParentIdField);
            _childIdFieldIndex = ResolveField(_profile.AssocationChildIdField);

            if (_profile.IsSequenced)
            {
                _sequenceFieldIndex = ResolveField(_profile.SequenceField);
            }
            else
            {
                // -1 marks that there is no sequence column; it never equals a real column index,
                // so loops that compare column indexes against it never match it.
                _sequenceFieldIndex = -1;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps a field name to its column index through the schema, throwing with the field name
        /// and table id in the message when the name is not found.
        /// </summary>
        private int ResolveField(string fieldName)
        {
            int fieldIndex;
            if (!_associationSchema.TryGetColumnIndexFromName(fieldName, out fieldIndex))
            {
                throw new Exception(string.Format(Resources.AssociationDac_MissingField, fieldName, _associationSchema.Id));
            }
            
            return fieldIndex;
        }

        #endregion

        #region Abstract Methods

        public abstract MultiMap<object, object> GetByParentId(IList<object> parentIds);
        public abstract void Insert(MultiMap<object, object> childIdsByParentId);
        public abstract void Delete(MultiMap<object, object> childIdsByParentId);

        #endregion
    }
}
