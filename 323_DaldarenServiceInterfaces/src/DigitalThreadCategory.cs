/*
 * Digital thread categories; default(DigitalThreadCategory) is WallPanel, not None, because None
 * is declared last.
 */
namespace Daldaren.ServiceInterfaces
{
   public enum DigitalThreadCategory
   {
      WallPanel,
      Subassembly,
      Part,
      None
   }
}
