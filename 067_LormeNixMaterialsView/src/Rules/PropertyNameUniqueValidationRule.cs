using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Validation.Rules;
using LormeNix.Materials.Resources;
using LormeNix.Materials.View.Composite;
using LormeNix.Materials.View.Inventory;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.Model;
using LormeNix.Materials.Common.Resources;
using LormeNix.Materials.BusinessEntities.Material;
using static LormeNix.Materials.View.UserDefined.Material.EditMaterialView;

namespace LormeNix.Materials.View.Rules
{
    /// <summary>
    /// Hands a property name uniqueness check to whatever data source implements the nested
    /// IValidate interface. A data source that does not implement it lets every value pass.
    /// </summary>
    public class PropertyNameUniqueValidationRule : RuleBase
    {
        /// <summary>
        /// Implemented by a view model that answers whether a name is unique; a false answer makes
        /// the rule fail with Message.
        /// </summary>
        public interface IValidate
        {
            bool CheckPropertyNameUnique (object value);
        }

        public override ValidationResult DoValidate(object value, CultureInfo cultureInfo)
        {
            var returnResult = ValidationResult.ValidResult;
            var viewModel = Context.DataSource as IValidate;

            if (viewModel != null)
            {
                // The cast to string is direct, so only a string or null can be passed through
                // here.
                if (!viewModel.CheckPropertyNameUnique((string)value))
                {
                    returnResult = new ValidationResult(false, Message);
                }
            }
            return returnResult;
        }
    }
}
