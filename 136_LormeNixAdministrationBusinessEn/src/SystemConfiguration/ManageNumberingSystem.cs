/*
 * Holds one owner's running counter for a numbering system: the owner's id and type, the current
 * number, when it was generated, and the system's id with an optional loaded NumberingSystem
 * reference. Setters go through the base Set helper.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    [Serializable]
    public class ManageNumberingSystem : BaseEntity
    {
        private Guid _numberingSystemId;
        /// <summary>
        /// Marked Associate with _numberingSystemId, the id field that the NumberingSystem setter
        /// keeps in step with this reference; the constructor leaves it null.
        /// </summary>
        [Associate("_numberingSystemId")]
        private NumberingSystem _numberingSystem;
        private Guid _ownerId;
        private ManageNumberingSystemOwnerType _ownerType;
        private decimal _currentNumber;
        private DateTime _generatedDate;

        /// <summary>
        /// Restores a stored row: fields, the base _id and TimeStamp are assigned directly,
        /// bypassing Set, so construction raises no change notifications.
        /// </summary>
        public ManageNumberingSystem(Guid manageNSId, Guid numberingSystemId, Guid ownerId, ManageNumberingSystemOwnerType ownerType, decimal currentNumber, DateTime generatedDate, SqlBinary timeStamp)
        {
            TimeStamp = timeStamp;
            _id = manageNSId;
            _numberingSystemId = numberingSystemId;
            _ownerId = ownerId;
            _ownerType = ownerType;
            _currentNumber = currentNumber;
            _generatedDate = generatedDate;
        }

        public Guid NumberingSystemId
        {
            get { return _numberingSystemId; }
            set { Set(ref _numberingSystemId, value, "NumberingSystemId"); }
        }

        public NumberingSystem NumberingSystem
        {
            get { return _numberingSystem; }
            set
            {
                if (Set(ref _numberingSystem, value, "NumberingSystem"))
                {
                    // Written directly rather than through Set, so no NumberingSystemId change is
                    // raised; a non-null value is needed here because its Id is read.
                    _numberingSystemId = value.Id;
                }
            }
        }

        public Guid OwnerId
        {
            get { return _ownerId; }
            set { Set(ref _ownerId, value, "OwnerId"); }
        }

        public ManageNumberingSystemOwnerType OwnerType
        {
            get { return _ownerType; }
            set { Set(ref _ownerType, value, "OwnerType"); }
        }

        public decimal CurrentNumber
        {
            get { return _currentNumber; }
            set { Set(ref _currentNumber, value, "CurrentNumber"); }
        }

        public DateTime GeneratedDate
        {
            get { return _generatedDate; }
            set { Set(ref _generatedDate, value, "GeneratedDate"); }
        }
    }
}
