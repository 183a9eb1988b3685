using System.Runtime.InteropServices;

namespace LormeNix.Reporting.Controls
{
   internal sealed partial class DesignerExpreesionItemHelpProvider
   {
      /// <summary>
      /// The Windows InfoTech storage system's COM class, which opens a compiled help file as a
      /// structured storage through its ITStorage interface.
      /// </summary>
      [ComImport(), Guid("5D02926A-212E-11D0-9DF9-00A0C922E6EC")]
      public class ITStorageClass
      {
      }
   }
}
