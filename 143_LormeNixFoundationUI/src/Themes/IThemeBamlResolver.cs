using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace LormeNix.Foundation.UI.Themes
{
   /// <summary>
   /// An object that wraps the capabilities of an UI/Theme BAMLs package
   /// </summary>
   public interface IThemeBamlResolver
   {
      /// <summary>
      /// Gets the BAML stream(s), which are generally used to locate the color scheme.
      /// </summary>
      /// <param name="themeAssemblyName">The name/version of the theme assembly.</param>
      /// <returns>The file stream to the BAML</returns>
      List<Stream> GetThemeBamlStreams(AssemblyName themeAssemblyName);

      /// <summary>
      /// Gets the BAML stream(s), which are generally used to locate the color scheme.
      /// </summary>
      /// <param name="themeAssemblyName">The name/version of the theme assembly.</param>
      /// <param name="resourceName">The resource name of the theme assembly's XAML resource to load files from.</param>
      /// <returns>The file stream to the BAML</returns>
      List<Stream> GetThemeBamlStreams(AssemblyName themeAssemblyName, string resourceName);
   }
}
