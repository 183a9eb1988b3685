using System.Xml.Serialization;

namespace LormeNix.Foundation.UI.Themes
{
   /// <summary>
   /// Available color schemes
   /// </summary>
   public enum ColorScheme
   {
      /// <summary>
      /// Blue color scheme
      /// </summary>
      [XmlEnum(Name = "0")]
      Blue = 0,

      /// <summary>
      /// Brown color scheme
      /// </summary>
      [XmlEnum(Name = "1")]
      Brown = 1,
   };}
