/*
 * Fabrication choice for decking; None is zero and the default.
 */
namespace Daldaren.ServiceInterfaces
{
   public enum DeckingFabricationMode
   {
      None,
      FullFabrication
   }
}
