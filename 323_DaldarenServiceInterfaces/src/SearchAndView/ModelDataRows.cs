using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Shared;

// What part 020's search-and-view and model data grids ask of a row of the model data: its own
// look, its help page, the entities a pick of it selects, the rows a container row holds; and of a
// model data group: whether its rows give the tab's image, and the image it shows otherwise.
// Written from their callers; no part declares them.
namespace Daldaren.ServiceInterfaces.SearchAndView
{
    /// <summary>
    /// How a row of the model data grids is drawn: its background and text colours and its font's
    /// style.
    /// </summary>
    public class ModelDataRowStyle
    {
        public ModelDataRowStyle(Color backgroundColor, Color textColor, FontStyle fontStyleModifier)
        {
            BackgroundColor = backgroundColor;
            TextColor = textColor;
            FontStyleModifier = fontStyleModifier;
        }

        public Color BackgroundColor { get; }

        public Color TextColor { get; }

        public FontStyle FontStyleModifier { get; }
    }

    /// <summary>
    /// The row styles of the program's grids.
    /// </summary>
    public static class LormeNixRowStyle
    {
        /// <summary>
        /// A row with no look of its own: black regular text on white.
        /// </summary>
        public static ModelDataRowStyle Default { get; } = new ModelDataRowStyle(Color.White, Color.Black, FontStyle.Regular);
    }

    /// <summary>
    /// A row of the grids that stands for other rows of model data (a group of materials): a pick
    /// of it selects theirs.
    /// </summary>
    public interface IDisplayContainedModelData
    {
        IEnumerable<ModelData> ContainedModelData();
    }

    public partial class ModelData
    {
        /// <summary>
        /// The row's own look in the grids (null: the grid's usual look).
        /// </summary>
        public ModelDataRowStyle CustomRowAppearance { get; set; }

        /// <summary>
        /// The help page of what the row shows (null or empty: the search-and-view's page).
        /// </summary>
        public string HelpID { get; set; }

        /// <summary>
        /// The entities a pick of the row selects: what the row shows and those selected with it.
        /// </summary>
        public IEnumerable<Guid> GetAllEntityIDsToSelect()
        {
            var ids = new List<Guid> { ID };
            if (AdditionallySelectableItems != null)
                ids.AddRange(AdditionallySelectableItems.Where(id => !ids.Contains(id)));
            return ids;
        }
    }

    public partial class SearchAndViewPresenter
    {
        /// <summary>
        /// The model data type whose rows a group lists; null for a group of no known type.
        /// </summary>
        public static Type GetModelDataType(ModelDataGroup groupType)
        {
            Type dataType;
            return _groupDataTypes.TryGetValue(groupType, out dataType) ? dataType : null;
        }
    }

    public static class ModelDataGroupImages
    {
        /// <summary>
        /// Whether the group's rows draw the tab's image themselves (their model data type gives
        /// one, IDynamicImageModelData).
        /// </summary>
        public static bool ModelDataProvidesCustomImage(this ModelDataGroup group)
        {
            Type dataType = SearchAndViewPresenter.GetModelDataType(group);
            return dataType != null && typeof(IDynamicImageModelData).IsAssignableFrom(dataType);
        }

        /// <summary>
        /// The image the group's tab shows when its rows give none: the group's own image, else
        /// that of the view type the tab is shown for; null when neither has one.
        /// </summary>
        public static Image GetDefaultImage(this ModelDataGroup group, ViewType viewType)
        {
            return ImageArchive.GetImage(group) ?? ImageArchive.GetImage(viewType);
        }
    }
}

namespace Daldaren.ServiceInterfaces.SearchAndView
{
    /// <summary>
    /// A column's command trigger that also tells the command which property its properties grid
    /// shows first: the property given, else the column's own.
    /// </summary>
    public class PropertyGridHintAttribute : ColumnSetting.Trigger
    {
        public PropertyGridHintAttribute(int commandID)
            : this(commandID, null)
        {
        }

        public PropertyGridHintAttribute(int commandID, string hintedPropertyName)
            : base(commandID)
        {
            HintedPropertyName = hintedPropertyName;
        }

        /// <summary>The property the grid shows first; null for the column's own.</summary>
        public string HintedPropertyName { get; }

        /// <summary>
        /// The property the command's grid shows first when started from the column of the property.
        /// </summary>
        public string GetPropertyGridHint(string propertyName)
        {
            return string.IsNullOrEmpty(HintedPropertyName) ? propertyName : HintedPropertyName;
        }
    }
}
