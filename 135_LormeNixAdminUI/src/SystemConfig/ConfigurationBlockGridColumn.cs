/*
 * A DataGrid template column that carries configuration block metadata as a dependency property,
 * which its cells can read.
 */
using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.ConfigurationBlockComponent.MetaData;

namespace LormeNix.Admin.UI.SystemConfig
{
    public class ConfigurationBlockGridColumn : DataGridTemplateColumn
    {
        /// <summary>
        /// Defaults to null and uses the Inherits option, so elements below the column can inherit
        /// the value that is set on it.
        /// </summary>
        public static readonly DependencyProperty MetadataProperty = DependencyProperty.Register(
            "Metadata",
            typeof (Block),
            typeof (ConfigurationBlockGridColumn),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        public Block Metadata
        {
            get { return (Block) GetValue(MetadataProperty); }
            set { SetValue(MetadataProperty, value); }
        }
    }

}
