/*
 * Describes a product service with a name, part code, active flag, creation date, rounding factor
 * and unit of measure. Each setter compares with the stored value and raises a change notification
 * for its property only when the value differs. The constructors differ in whether values pass
 * through those setters.
 */
using System;
using LormeNix.Infrastructure.Entity;
using System.Data.SqlTypes;

namespace LormeNix.Administration.BusinessEntities.ProductServices
{
    [Serializable]
    public class Service : CacheableEntity
    {
        #region Private Member Declarations

        private DateTime _createdDate;
        private bool _isActive;
        private string _name;
        private RoundingFactor _roundingFactor;
        private UnitOfMeasure _unitOfMeasure;
        private string _partCode;

        #endregion

        #region Public Properties

        public DateTime CreatedDate
        {
            get { return _createdDate; }
            set
            {
                if (_createdDate != value)
                {
                    _createdDate = value;
                    OnPropertyChanged("CreatedDate");
                }
            }
        }

        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public string PartCode
        {
            get { return _partCode; }
            set
            {
                if (_partCode != value)
                {
                    _partCode = value;
                    OnPropertyChanged("PartCode");
                }
            }
        }

        public RoundingFactor RoundingFactor
        {
            get { return _roundingFactor; }
            set
            {
                if (_roundingFactor != value)
                {
                    _roundingFactor = value;
                    OnPropertyChanged("RoundingFactor");
                }
            }
        }

        public UnitOfMeasure UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set
            {
                if (_unitOfMeasure != value)
                {
                    _unitOfMeasure = value;
                    OnPropertyChanged("UnitOfMeasure");
                }
            }
        }

        #endregion

        #region Constructor

        public Service()
        {
        }

        /// <summary>
        /// Goes through the property setters, so a change notification fires for each value that
        /// differs from its default.
        /// </summary>
        public Service(UnitOfMeasure unitOfMeasure, RoundingFactor roundingFactor)
        {
            UnitOfMeasure = unitOfMeasure;
            RoundingFactor = roundingFactor;
        }

        /// <summary>
        /// Assigns fields directly, so loading raises no notifications. CreatedDate is not among
        /// the arguments and keeps its default DateTime.
        /// </summary>
        public Service(Guid id, SqlBinary timeStamp, string name, UnitOfMeasure unitOfMeasure, RoundingFactor roundingFactor, bool isActive, string partCode) : base(id)
        {
            TimeStamp = timeStamp;
            _name = name;
            _unitOfMeasure = unitOfMeasure;
            _roundingFactor = roundingFactor;
            _isActive = isActive;
            _partCode = partCode;
        }

        #endregion
    }
}
