/*
 * Tab view for material defaults. Unity fills ViewModel through [Dependency], which stores the
 * wrapper as DataContext so the XAML bindings resolve against it.
 */
using LormeNix.Foundation.UI.Attributes;
using Unity;
using System.Windows.Controls;

namespace LormeNix.Materials.View
{
    [FusionInjection("Material Defaults", 7)]
    public partial class TrussMaterialView : TabItem
    {
        [Dependency]
        public TrussMaterialWrapper ViewModel
        {
            // A hard cast, so reading this throws if DataContext holds some other type.
            get { return (TrussMaterialWrapper)DataContext; }
            set
            {
                // Assigning only on change avoids resetting DataContext to the same instance.
                if (value != DataContext)
                {
                    DataContext = value;
                }
            }
        }

        public TrussMaterialView()
        {
            this.InitializeComponent();
        }
    }
}
