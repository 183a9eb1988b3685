/*
 * Builds this assembly's theme dictionary by loading each named XAML resource dictionary and
 * merging it in. The URI joins the executing assembly's short name with a file under Themes in the
 * form "{name};component/Themes/{file}", relative to the application.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
using System.Windows.Media.Animation;

namespace LormeNix.Reporting.Controls.Themes
{
    public class Generic : ResourceDictionary
    {
        private const string _resourceDictionaryUriFormat = "{0};component/Themes/{1}";

        readonly string[] _resourceDictionaryNames = { "ActiproDerivedResources.xaml" };

        public Generic()
        {
            Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

            foreach (string resourceDictionaryName in _resourceDictionaryNames)
            {
                string uriString = string.Format(_resourceDictionaryUriFormat, assembly.GetName().Name, resourceDictionaryName);

                // A component that loads but is not a ResourceDictionary gives null here and is
                // not merged.
                ResourceDictionary resourceDictionary = Application.LoadComponent(new Uri(uriString, UriKind.Relative)) as ResourceDictionary;

                if (resourceDictionary != null)
                {
                    this.MergedDictionaries.Add(resourceDictionary);
                }
            }
        }

        /// <summary>
        /// Detaches itself from the image that raised Changed, so the handler runs at most once for
        /// each subscription.
        /// </summary>
        private void BitmapImage_Changed(object sender, EventArgs e)
        {
            BitmapImage bitmapImageChanged = sender as BitmapImage;

            if (bitmapImageChanged != null)
            {
                bitmapImageChanged.Changed -= new EventHandler(BitmapImage_Changed);
            }
        }
    }

}
