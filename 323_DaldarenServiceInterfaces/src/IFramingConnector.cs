/*
 * A framing connector that exposes only a read-only product name.
 */
namespace Daldaren.ServiceInterfaces
{
   public interface IFramingConnector
   {
      string ProductName
      {
         get;
      }
   }
}
