using LormeNix.Materials.ModelAccess;
using System;

namespace LormeNix.Materials.View
{
    /// <summary>Represents a material item in the Consider MDT.</summary>
    public sealed class ConsiderMaterialItem
    {
        #region Constructors

        /// <summary>Construct the material info.</summary>
        /// <param name="order">Order of this material. Maintains order when inserting the material in the list control.</param>
        /// <param name="material">Material handle to use and add to selected material.</param>
        /// <param name="partCode">Part code of the material. Used for display.</param>
        /// <param name="displayCost">Display cost already formatted with unit. Used for display.</param>
        /// <param name="displayCostMethod">Display cost method. Used for display.</param>
        public ConsiderMaterialItem(int order, MaterialHandle material, string partCode, string displayCost, string displayCostMethod)
        {
            // A material is required, because the name cell and Description read from it.
            _material = material ?? throw new ArgumentNullException(nameof(material));
            // The order goes with the name so the list keeps insertion order when sorted by this
            // column.
            _nameCell = new NameCell(order, _material.Name);
            // The display strings are taken already formatted; null is accepted and stored as
            // given.
            _partCode = partCode;
            _displayCost = displayCost;
            _displayCostMethod = displayCostMethod;
        }

        #endregion

        #region Private Properties

        private readonly MaterialHandle _material;
        private readonly NameCell _nameCell;

        #endregion

        #region Public Properties

        /// <summary><see cref="MaterialHandle"/> that will be added to <see cref="ConsiderGroupHandle"/> when user selects the Add button.</summary>
        public MaterialHandle Material => _material;

        /// <summary>Name with order for sorting.</summary>
        public NameCell Name => _nameCell;

        /// <summary>Description of the material. Useful for user to see.</summary>
        public string Description => _material.Description;

        /// <summary>Part code of the material. Useful for user to see.</summary>
        public string PartCode => _partCode;

        /// <summary>Display cost of the material along with its unit. Useful for user to see.</summary>
        public string DisplayCost => _displayCost;

        /// <summary>Display cost method of the material. Useful for user to see.</summary>
        public string DisplayCostMethod => _displayCostMethod;

        #endregion

        #region Instance Fields

        private readonly string _partCode;
        private readonly string _displayCost;
        private readonly string _displayCostMethod;

        #endregion
    }
}
