/*
 * Enumerations for fabrication views: attached face, connection output, and view orientation.
 */
namespace Daldaren.ServiceInterfaces.FabricationView
{
   public enum FabricationAttachedFaceType
   {
      NonApplicable,
      Front,
      Back,
      Top,
      Bottom
   }
   
   public enum FabricationConnectionOutputType
   {
      Mark,
      Penetration,
      Notch,
      /// <summary>
      /// None is last, so the default value is Mark.
      /// </summary>
      None
   }
   
   public enum FabricationViewOrientType
   {
      Front,
      Back,
      Top,
      Bottom,
      Left,
      Right,
      Fenceline
   }
}
