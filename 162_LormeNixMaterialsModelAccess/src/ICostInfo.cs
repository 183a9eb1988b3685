/*
 * Describes editable cost data that reports changes through INotifyPropertyChanged: cost, price,
 * unit base, quantity, an untyped image and two flags. Unlike ICostHandle, it carries a quantity
 * and no timestamp.
 */
using System.ComponentModel;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// The cost handle interface.
    /// </summary>
    public interface ICostInfo : INotifyPropertyChanged
    {
        #region Properties

        object Image { get; set; }

        float Cost { get; set; }

        float Price { get; set; }

        UnitBaseHandle UnitBase { get; set; }

        bool IsUsedForCosting { get; set; }

        bool IsStocked { get; set; }

        int Quantity { get; set; }

        #endregion
    }
}
