/*
 * Sort record for an individual item that, beyond the base keys, keeps name, suffix, description
 * and optional actual and stock lengths, and turns them into a Reference text. Lengths are
 * formatted through one shared static LengthConverter in the current culture, so the same item can
 * yield different Reference text under different cultures.
 */
using System;
using System.Globalization;
using LormeNix.Foundation.Units.UI;

namespace LormeNix.ProjectManagement.BusinessEntities.Sorting
{
    public class IndividualItemSortInfo : ItemSortInfo
    {
        static readonly LengthConverter LengthConverter = new LengthConverter();
        readonly string _name;
        readonly string _nameSuffix;
        readonly string _description;
        readonly float? _actualLength;
        readonly float? _stockLength;

        public string Name
        {
            get
            {
                if (!String.IsNullOrWhiteSpace(_nameSuffix))
                {
                    return _name + " " + _nameSuffix;
                }

                return _name;
            }
        }

        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Only the actual length decides this; a stock length given without an actual length is
        /// never shown in Reference.
        /// </summary>
        public bool IsAStockLengthMaterial
        {
            get { return _actualLength.HasValue; }
        }

        public float ActualLength
        {
            get { return _actualLength.GetValueOrDefault(); }
        }

        /// <summary>
        /// Returns 0 when no stock length was given.
        /// </summary>
        public float StockLength
        {
            get { return _stockLength.GetValueOrDefault(); }
        }

        public override string Reference
        {
            get
            {
                var reference = CombineReferenceParts(Name, _description);

                // With both lengths present, the text is the combined name and description, then
                // the formatted actual length, then the formatted stock length in parentheses;
                // both lengths use the "Small" converter parameter.
                if (IsAStockLengthMaterial)
                {
                    reference = CombineReferenceParts(reference, LengthConverter.Convert(ActualLength, typeof(String), "Small", CultureInfo.CurrentCulture));
                    reference = reference + " (" + LengthConverter.Convert(StockLength, typeof(String), "Small", CultureInfo.CurrentCulture) + ")";
                }
                return reference;
            }
        }

        public IndividualItemSortInfo(Guid projectId, Guid structureId, Guid? parentSetId, Guid itemId, int sortIndex,
                                        long createdTime, string name, string description, float? actualLength,
                                        long projectDbId, long structureDbId, long? parentSetDbId, long itemDbId,
                                        SortOwnerType ownerType, float? stockLength, string nameSuffix)
            : base(projectId, structureId, parentSetId, null, itemId, ownerType, sortIndex, createdTime, name, projectDbId,
                    structureDbId, parentSetDbId, null, itemDbId)
        {
            _name = name;
            _nameSuffix = nameSuffix;
            _description = description;
            _actualLength = actualLength;
            _stockLength = stockLength;
        }
    }
}
