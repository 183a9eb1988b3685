/*
 * Describes a named rate group in a configuration block, with active and default flags, a type id,
 * and a history of effective dates. Each date entry carries its own rates. Two unpersisted
 * properties choose an entry by today's date. CurrentEffectiveDate returns the latest entry dated
 * on or before today. ConfigurationEffectiveDate falls back to the earliest future entry when
 * there is no current one. The effective date collection is created in the default constructor,
 * and every other constructor chains to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Windows.Data;
using CommonBusinessEntities = LormeNix.Common.BusinessEntities;
using LormeNix.Common;
using EntityInfo = LormeNix.Infrastructure.Entity;

namespace LormeNix.Administration.BusinessEntities.OperationsCostsManagement
{
    [Serializable]
    public class RateGroup : EntityInfo.CacheableEntity, IConfigurationBlockItem
    {
        #region Private member variables

        private string _name;
        private bool _isActive;
        private bool _isDefault;

        private Guid _typeId;

        private Guid _blockId;
        [EntityInfo.Associate("_blockId", true)]
        private IConfigurationBlock _block;

        private EntityInfo.EntityCollection<RateGroupEffectiveDate> _effectiveDates;

        #endregion Private member variables

        #region Constructor

        public RateGroup()
        {
            // Creating the collection here lets CurrentEffectiveDate and
            // ConfigurationEffectiveDate build a view over it without a null check.
            _effectiveDates = new EntityInfo.EntityCollection<RateGroupEffectiveDate>();
        }

        /// <summary>
        /// Chains to the default constructor, so the effective date collection is created
        /// and the date-based properties work.
        /// </summary>
        public RateGroup(Guid id):this()
        {
            _id = id;
        }

        public RateGroup(Guid id, string name, bool isActive, bool isDefault, Guid typeId, Guid blockId,
            SqlBinary timeStamp):this()
        {
            _id = id;
            _name = name;
            _isActive = isActive;
            _isDefault = isDefault;
            _typeId = typeId;
            _blockId = blockId;
            TimeStamp = timeStamp;
        }

        #endregion Constructor

        #region Public Properties

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                Set(ref _isActive, value);
            }
        }

        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                Set(ref _isDefault, value);
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                Set(ref _name, value);
            }
        }
        
        //not to be persisted
        public RateGroupEffectiveDate CurrentEffectiveDate
        {
           get
           {
               // A sorted view is built on each read, so the stored collection keeps its own order
               // and the sort is recomputed every time.
               ListCollectionView cv = new ListCollectionView(_effectiveDates);
               cv.SortDescriptions.Add(new SortDescription("EffectiveDate", ListSortDirection.Ascending));
               if (cv.Count == 0)
                   return null;
               //if first dates are not current, there is no current or config eff date to use
               if (((RateGroupEffectiveDate)cv.GetItemAt(0)).EffectiveDate > DateTime.Today)
                   return null;
               //if the last one is current or past dates, return it
               if (((RateGroupEffectiveDate)cv.GetItemAt(cv.Count - 1)).EffectiveDate <= DateTime.Today)
                   return (RateGroupEffectiveDate)cv.GetItemAt(cv.Count - 1);
               // Reached only when the earliest date is on or before today and the latest is after
               // it. The scan returns either today's entry or the one before the first future
               // date. Example: dates Jan 1, Jun 1, Dec 1 with today Jul 15 gives Jun 1. The
               // earliest-date check guarantees the previous index is never below zero.
               for (int i = 0; i < cv.Count; i++)
               {
                   RateGroupEffectiveDate red = cv.GetItemAt(i) as RateGroupEffectiveDate;
                   if (red.EffectiveDate == DateTime.Today)
                       return red;
                   if (red.EffectiveDate > DateTime.Today)
                       return (RateGroupEffectiveDate)cv.GetItemAt(i - 1);
               }
               return null;
           }
        }

        //not to be persisted
        public RateGroupEffectiveDate ConfigurationEffectiveDate
        {
            get
            {
                // CurrentEffectiveDate is null only for an empty collection or when every date is
                // after today. In the second case the loop stops at the first item, returning the
                // earliest future entry.
                RateGroupEffectiveDate redate = CurrentEffectiveDate;
                //if the current is not defined, find future one to use
                if (redate == null)
                {
                    ListCollectionView cv = new ListCollectionView(_effectiveDates);
                    cv.SortDescriptions.Add(new SortDescription("EffectiveDate", ListSortDirection.Ascending));
                    // For an empty collection the loop does not run, so this new entry, which is
                    // not in the collection, is returned instead of null.
                    RateGroupEffectiveDate nextred = new RateGroupEffectiveDate();
                    for (int i = 0; i < cv.Count; i++)
                    {
                        nextred = cv.GetItemAt(i) as RateGroupEffectiveDate;
                        if (nextred.EffectiveDate > DateTime.Today)
                            break;
                    }
                    return nextred;
                }
                return redate;
            }
        }

        public Guid TypeId
        {
            get { return _typeId; }
            set
            {
                Set(ref _typeId, value);
            }
        }

        #region IConfigurationBlockItem members

        public Guid ConfigurationBlockId
        {
            get { return _blockId; }
            set
            {
                Set(ref _blockId, value);
            }
        }

        /// <summary>
        /// Assigned without comparing to the old value, and raised through a different notification
        /// method from the other properties.
        /// </summary>
        [EntityInfo.Parent]
        public IConfigurationBlock ConfigurationBlock
        {
            get { return _block; }
            internal set
            {
                _block = value;
                OnPropertyChangedWithNoChangeType("ConfigurationBlock");
            }
        }

        #endregion

        /// <summary>
        /// Exposes the dates read-only to outside callers; code in this assembly changes them
        /// through GetEffectiveDates, which returns the live collection.
        /// </summary>
        public IEnumerable<RateGroupEffectiveDate> EffectiveDates => _effectiveDates;

        internal EntityInfo.EntityCollection<RateGroupEffectiveDate> GetEffectiveDates()
        {
            return _effectiveDates;
        }

        #endregion Public Properties
    }
}
