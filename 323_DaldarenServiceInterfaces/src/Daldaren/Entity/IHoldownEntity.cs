using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.SearchAndView;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// A holdown entity of a wood wall (part 197's): a labelled, drawn and selectable holdown that
    /// the search view reports, with its settings (the wall's reports read them, part 186).
    /// </summary>
    public interface IHoldownEntity : IHoldownWoodWallMember, IEntityLabel, IElevationLabelEntity, IModify, IDraw, ISelectable, IModelDataProvider, IHoldownReporting
    {
        HoldownProperties Properties { get; set; }
    }
}
