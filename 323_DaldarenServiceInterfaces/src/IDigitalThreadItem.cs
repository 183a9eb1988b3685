/*
 * Read-only text and flags describing one digital thread item, including its category and its
 * parent's name.
 */
namespace Daldaren.ServiceInterfaces
{
   public interface IDigitalThreadItem
   {
      string ParentName {get;}
      bool IsLoose {get;}
      string Label {get;}
      DigitalThreadCategory Category {get;}
      string TypeName {get;}
      string MaterialName {get;}
      string Dimensions {get;}
   }
}
