/*
 * Builds a DataTemplate that shows a material property as one TextBlock bound through the given
 * binding.
 */
namespace LormeNix.Materials.View
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    internal static class UIElementsService
    {
        public static DataTemplate CreateMaterialPropertyDataTemplate(Binding binding)
        {
            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(TextBlock));
            factory.SetBinding(TextBlock.TextProperty, binding);
            factory.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);
            // The text is vertically centred and indented 4 units on the left.
            factory.SetValue(TextBlock.MarginProperty, new Thickness(4, 0, 0, 0));
            DataTemplate dataTemplate = new DataTemplate() { VisualTree = factory };
            return dataTemplate;
        }
    }
}
