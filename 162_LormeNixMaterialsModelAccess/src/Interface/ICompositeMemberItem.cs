/*
 * Describes one member of a composite: its material key and category id, plus a quantity and a
 * length. The quantity and the length each come with a validity flag, a literal value and a
 * formula id.
 */
using System;

using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface ICompositeMemberItem
    {
        #region Properties

        MaterialKey MaterialKey { get; }

        Guid CategoryId { get; }

        bool IsQuantityValid { get; }

        Int16 QuantityValue { get; }

        Guid QuantityFormulaId { get; }

        bool IsLengthValid { get; }

        Single LengthValue { get; }

        Guid LengthFormulaId { get; }

        #endregion
    }
}
