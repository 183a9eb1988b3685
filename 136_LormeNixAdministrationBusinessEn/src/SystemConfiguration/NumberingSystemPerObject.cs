/*
 * Per-object counter row for a numbering system: it records which numbering system applies, the
 * object it belongs to (either as an id plus type or as a reference string), the current number
 * and when a number was last generated. Setters route through the base Set and SetString helpers,
 * while the constructors restore stored rows by writing fields directly.
 */
using System;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
namespace LormeNix.Administration.BusinessEntities.SystemConfiguration
{
    [Serializable]
    public class NumberingSystemPerObject : BaseEntity
    {
        private Guid _numberingSystemsId;
        private Guid _referenceId;
        private DateTime _lastTimeOfGenerating;
        private decimal _currentNumber;
        private string _referenceType;
        private string _reference;

        public Guid NumberingSystemsId
        {
            get { return _numberingSystemsId; }
            set { Set(ref _numberingSystemsId, value, "NumberingSystemsId"); }
        }

        public Guid ReferenceId
        {
            get { return _referenceId; }
            set { Set(ref _referenceId, value, "ReferenceId"); }
        }

        public DateTime LastTimeOfGenerating
        {
            get { return _lastTimeOfGenerating; }
            set { Set(ref _lastTimeOfGenerating, value, "LastTimeOfGenerating"); }
        }

        public decimal CurrentNumber
        {
            get { return _currentNumber; }
            set { Set(ref _currentNumber, value, "CurrentNumber"); }
        }

        public string ReferenceType
        {
            get { return _referenceType; }
            set { SetString(ref _referenceType, value, true, "ReferenceType"); }
        }

        public string Reference
        {
            get { return _reference; }
            set { SetString(ref _reference, value, true, "Reference"); }
        }

        /// <summary>
        /// Leaves every field declared here at its default; values are then set through the
        /// properties.
        /// </summary>
        public NumberingSystemPerObject()
        {
        }

        /// <summary>
        /// Id-based form: ReferenceId and ReferenceType are filled and Reference stays null; values
        /// bypass SetString and are kept exactly as passed.
        /// </summary>
        public NumberingSystemPerObject(Guid numberingSystemPerObjectsId, Guid numberingSystemsId, Guid referenceId, DateTime lastTimeOfGenerating, decimal currentNumber, string referenceType, SqlBinary timeStamp)
        {
            TimeStamp = timeStamp;
            _id = numberingSystemPerObjectsId;
            _numberingSystemsId = numberingSystemsId;
            _referenceId = referenceId;
            _lastTimeOfGenerating = lastTimeOfGenerating;
            _currentNumber = currentNumber;
            _referenceType = referenceType;
        }

        /// <summary>
        /// Reference-string form: Reference is filled, while ReferenceId stays Guid.Empty and
        /// ReferenceType stays null.
        /// </summary>
        public NumberingSystemPerObject(Guid numberingSystemPerObjectsId, Guid numberingSystemsId, DateTime lastTimeOfGenerating, decimal currentNumber, string reference, SqlBinary timeStamp)
        {
            TimeStamp = timeStamp;
            _id = numberingSystemPerObjectsId;
            _numberingSystemsId = numberingSystemsId;
            _lastTimeOfGenerating = lastTimeOfGenerating;
            _currentNumber = currentNumber;
            _reference = reference;
        }
    }
}
