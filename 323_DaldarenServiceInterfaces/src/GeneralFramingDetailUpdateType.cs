/*
 * The kinds of change applied to a general framing detail.
 */
namespace Daldaren.ServiceInterfaces
{
   public enum GeneralFramingDetailUpdateType
   {
      Insert,
      Rebuild,
      Delete
   }
}
