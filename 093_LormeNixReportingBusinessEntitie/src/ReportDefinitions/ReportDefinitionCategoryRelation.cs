/*
 * Links one report definition to a category at a sequence position, with an optional block id, and
 * supplies a comparer that orders these links by that sequence. The category id is kept only in
 * memory, while the ReportDefinition setter keeps the report definition id and object in step.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.BusinessEntities.ReportDefinitions
{
    [Serializable]
    public class ReportDefinitionCategoryRelation : BaseEntity
    {
        /// <summary>
        /// A shared comparer that ReportDefinitionCategory uses to sort relations by Sequence in
        /// ascending order.
        /// </summary>
        public static readonly IComparer<ReportDefinitionCategoryRelation> CompareBySequence = new ReportCategoryRelationBySequenceComparer();

        private class ReportCategoryRelationBySequenceComparer : IComparer<ReportDefinitionCategoryRelation>
        {
            /// <summary>
            /// Returns 0 for equal sequences, 1 when lhs is greater and -1 otherwise. For sequences
            /// 2 and 5 it returns -1, so 2 comes first. Both arguments are dereferenced, so neither
            /// may be null.
            /// </summary>
            public int Compare(ReportDefinitionCategoryRelation lhs, ReportDefinitionCategoryRelation rhs)
            {
                if (lhs.Sequence == rhs.Sequence)
                {
                    return 0;
                }

                if (lhs.Sequence >= rhs.Sequence)
                {
                    return 1;
                }

                return -1;
            }
        }

        /// <summary>
        /// This id is not serialized, and its setter raises no change notification.
        /// </summary>
        [NonSerialized]
        private Guid? _reportDefinitionCategoryId;
        private Guid _reportDefinitionId;
        [LormeNix.Infrastructure.Entity.AssociateAttribute("_reportDefinitionId", true)]
        private ReportDefinition _reportDefinition;
        private int _sequence;
        private Guid? _blockId;

        #region properties

        public Guid? ReportDefinitionCategoryId
        {
            get { return _reportDefinitionCategoryId; }
            set
            {
                _reportDefinitionCategoryId = value;
            }
        }

        public Guid ReportDefinitionId
        {
            get { return _reportDefinitionId; }
            set
            {
                if (_reportDefinitionId != value)
                {
                    _reportDefinitionId = value;
                    OnPropertyChanged("ReportDefinitionId");
                }
            }
        }

        public ReportDefinition ReportDefinition
        {
            get
            {
                return _reportDefinition;
            }

            // Assigning a definition copies its Id into _reportDefinitionId, and assigning null
            // resets the id to Guid.Empty; only the ReportDefinition change is raised.
            set
            {
                if (_reportDefinition != value)
                {
                    _reportDefinition = value;
                    if (value != null)
                    {
                        _reportDefinitionId = value.Id;
                    }
                    else
                    {
                        _reportDefinitionId = Guid.Empty;
                    }

                    OnPropertyChanged("ReportDefinition");
                }
            }
        }

        public int Sequence
        {
            get
            {
                return _sequence;
            }

            set
            {
                if (_sequence != value)
                {
                    _sequence = value;
                    OnPropertyChanged("Sequence");
                }
            }
        }

        public Guid? BlockId
        {
            get { return _blockId; }
            set
            {
                if (_blockId != value)
                {
                    _blockId = value;
                    OnPropertyChanged("BlockId");
                }
            }
        }

        #endregion

        #region construction

        public ReportDefinitionCategoryRelation()
        {
        }

        /// <summary>
        /// ReportDefinitionCategory.LoadRelations calls this with a null block id and timestamp;
        /// the ReportDefinition object has to be set separately.
        /// </summary>
        public ReportDefinitionCategoryRelation(Guid id, Guid reportDefinitionId, int sequence, Guid? blockId, SqlBinary timestamp) : base(id, null)
        {
            _reportDefinitionId = reportDefinitionId;
            _sequence = sequence;
            _blockId = blockId;

            TimeStamp = timestamp;
        }

        #endregion
    }
}
