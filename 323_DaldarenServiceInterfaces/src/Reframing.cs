using System.Collections.Generic;
using Lormenix.Design;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// What the floor performance dialog lets the user reframe: the whole system, or (in the other
    /// modes) which of framing and decking are offered.
    /// </summary>
    public enum ReframeSelection
    {
        WholeSystem,
        BothAvailable,
        OnlyDecksAvailable,
        AuthorizedDecksOnly,
        DesignerDecksOnly,
        DisplayInformationOnly
    }

    /// <summary>
    /// A reframing the user chose for a floor system: the entities to reframe and their new
    /// framing and decking materials (part 066's ReframingAction).
    /// </summary>
    public interface IReframingAction
    {
        List<IEntity> ReframingItems { get; set; }
        List<IEntity> DeckingReframingItems { get; set; }
        IProduct NewMaterial { get; set; }
        IProduct NewDeckingMaterial { get; set; }
        ReframeSelection ReframeSelection { get; set; }
    }
}
