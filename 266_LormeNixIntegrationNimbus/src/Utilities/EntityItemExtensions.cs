using System.Collections.Generic;
using System.Linq;
using LormeNix.FabricatedItems;

namespace LormeNix.Integration.Nimbus.Utilities
{
  public static class EntityItemExtensions
  {
    /// <summary>
    /// Returns the pieces of every model part, and
    /// leaves out pieces attached to parts that are not fitted in the factory.
    /// </summary>
    public static IEnumerable<IPiece> GetAllFactoryFittedPieces(this IEntityItem entityItem)
    {
      var piecesForTermsValueCalc = new List<IPiece>();
      foreach (var p in entityItem.Parts.OfType<LormeNix.Integration.FramingModel.IModelEntityItem>())
      {
        // Pieces are matched by ID, so an attached piece is excluded even when it is a different
        // object with the same ID.
        var nonFactoryFittedPieces = p.AttachedObjects.Where(x => !x.IsFactoryFitted).SelectMany(x => x.GetAllPieces()).ToList();

        piecesForTermsValueCalc.AddRange(p.GetAllPieces().Where(piece => nonFactoryFittedPieces.All(x => x.ID != piece.ID)));
      }
      return piecesForTermsValueCalc;
    }
  }
}
