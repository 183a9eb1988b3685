using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common.BusinessEntities.Formulas;

namespace LormeNix.Common.BusinessManagers.Formulas
{
    /// <summary>
    /// Works out an owner's dynamic properties (a model's search values, stored with its structure)
    /// through the calculators given, the first that gives a value winning, and keeps each result
    /// worked out, with its arguments, to be saved (<see cref="DynamicPropertyResultManagerBC.SaveResults"/>).
    /// A property asked again with the same arguments gives the kept value.
    /// </summary>
    public class CachingDynamicPropertyCalculator : IDynamicPropertyCalculator
    {
        // The model search properties that a model import stores (part 182) and the model search
        // answers (part 185). Each stands for a stored dynamic property id, which can't be had: a plain GUID of its own.
        public static readonly Guid JobClassId = new Guid("6C0E3F2A-91B4-4D57-8A0E-2F4B7C19D3A1");

        public static readonly Guid NumOfAtticRoomsId = new Guid("0B7D5E44-3C2A-4F19-B6E8-71A9C2D08E35");

        public static readonly Guid NumOfValleysId = new Guid("A43F1C08-6E7B-4B2D-9C51-3D8E0F72B6A4");

        public static readonly Guid NumOfRidgeLinesId = new Guid("5E92B7D1-0A4C-46F3-8D2B-C17E49A05F68");

        public static readonly Guid NumOfHipsId = new Guid("C8A1E035-72D9-4E6B-A3F4-0B59D6E21C87");

        public static readonly Guid NumOfTraysId = new Guid("19F6D2B8-E45A-4C03-97B1-6A8C3E0D54F2");

        public static readonly Guid NumOfFramingSetsId = new Guid("E2C47A90-58B3-4D1E-B0F6-93A7D5C12E4B");

        private readonly Guid _ownerId;

        private readonly IEnumerable<IDynamicPropertyCalculator> _calculators;

        private readonly List<DynamicPropertyResult> _cachedResults = new List<DynamicPropertyResult>();

        public CachingDynamicPropertyCalculator(Guid ownerId, IEnumerable<IDynamicPropertyCalculator> calculators)
        {
            _ownerId = ownerId;
            _calculators = calculators ?? Enumerable.Empty<IDynamicPropertyCalculator>();
        }

        /// <summary>
        /// The results worked out so far, each under the owner given.
        /// </summary>
        public IEnumerable<DynamicPropertyResult> CachedResults
        {
            get { return _cachedResults; }
        }

        public Result CalculateValue(Guid propertyId, IEnumerable<Result> arguments)
        {
            List<Result> argumentList = (arguments ?? Enumerable.Empty<Result>()).ToList();

            DynamicPropertyResult cached = _cachedResults.FirstOrDefault(r => r.DynamicPropertyId == propertyId &&
                                                                                r.Arguments.Select(a => a.Value).SequenceEqual(argumentList));
            if (cached != null)
            {
                return cached.Value;
            }

            Result value = null;
            foreach (IDynamicPropertyCalculator calculator in _calculators)
            {
                value = calculator.CalculateValue(propertyId, argumentList);
                if (value != null)
                {
                    break;
                }
            }

            if (value != null)
            {
                var result = new DynamicPropertyResult
                {
                    OwnerId = _ownerId,
                    DynamicPropertyId = propertyId,
                    Value = value
                };
                foreach (Result argument in argumentList)
                {
                    result.Arguments.Add(new DynamicPropertyArgument(result.Id) { Value = argument });
                }

                _cachedResults.Add(result);
            }

            return value;
        }
    }
}
