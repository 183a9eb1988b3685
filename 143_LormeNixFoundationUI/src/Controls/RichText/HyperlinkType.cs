namespace LormeNix.Foundation.UI.Controls.RichText
{
   /// <summary>
   /// The available options for hyperlinking
   /// </summary>
   public enum HyperlinkType: byte
   {
      /// <summary>
      /// Used if no hyperlinking is to be done.
      /// </summary>
      None = 0,

      /// <summary>
      /// When hyperlinking is targeted to a webpage.
      /// </summary>
      Webpage = 1,

      /// <summary>
      /// When hyperlinking is targeted to an e-mail address
      /// </summary>
      Email = 2,

      /// <summary>
      /// When hyperlinking is targeted to a file
      /// </summary>
      File = 3,
   }
}
