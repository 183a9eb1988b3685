using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LormeNix.Integration.FramingModel;
using LormeNix.Management.ApplicationFramework;
using LormeNix.ModelApp.Interfaces;

namespace LormeNix.Projects.UI.Dialogs
{
    /// <summary>
    /// The choice of what a BCC XML export of a model file holds: a tree of the model's levels and
    /// of its user defined material lists (its shopping carts), all chosen at first. The model is
    /// read through the design program's model application; a model that can't be read offers
    /// nothing to choose.
    /// </summary>
    public partial class ExportBccXmlTreeWindow : Window
    {
        private readonly ExportBccXmlTreeNode _levelsNode = new ExportBccXmlTreeNode("Levels");
        private readonly ExportBccXmlTreeNode _udmlsNode = new ExportBccXmlTreeNode("User defined material lists");

        public ExportBccXmlTreeWindow(string modelFile)
        {
            InitializeComponent();

            IModelInfo modelInfo = PluginProvider.GetModelApplicationPlugIn(false)?.GetModelInfo(modelFile, false,
                new FramingModelCreationArgs { SectionsToCreate = FramingModelSections.FloorContainers | FramingModelSections.BoM });
            IFramingModel framingModel = modelInfo?.FramingModel;
            if (framingModel != null)
            {
                foreach (string level in (framingModel.Levels ?? Enumerable.Empty<BribeLio>()).Select(l => l.Name).Where(n => !string.IsNullOrEmpty(n)).Distinct())
                {
                    _levelsNode.Children.Add(new ExportBccXmlTreeNode(level));
                }

                foreach (string cart in (framingModel.ShoppingCarts ?? Enumerable.Empty<IShoppingCart>()).Select(c => c.Name).Where(n => !string.IsNullOrEmpty(n)).Distinct())
                {
                    _udmlsNode.Children.Add(new ExportBccXmlTreeNode(cart));
                }
            }

            Nodes = new ObservableCollection<ExportBccXmlTreeNode> { _levelsNode, _udmlsNode };
            DataContext = this;
        }

        public ObservableCollection<ExportBccXmlTreeNode> Nodes { get; }

        /// <summary>
        /// The names of the levels chosen.
        /// </summary>
        public List<string> GetSelectedLevels()
        {
            return _levelsNode.Children.Where(node => node.IsChecked).Select(node => node.Name).ToList();
        }

        /// <summary>
        /// The names of the user defined material lists chosen.
        /// </summary>
        public List<string> GetSelectedUDMLs()
        {
            return _udmlsNode.Children.Where(node => node.IsChecked).Select(node => node.Name).ToList();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }

    /// <summary>
    /// A node of the BCC XML export tree: a name, chosen or not; checking a node checks its
    /// children alike.
    /// </summary>
    public class ExportBccXmlTreeNode : INotifyPropertyChanged
    {
        private bool _isChecked = true;

        public ExportBccXmlTreeNode(string name)
        {
            Name = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; }

        public ObservableCollection<ExportBccXmlTreeNode> Children { get; } = new ObservableCollection<ExportBccXmlTreeNode>();

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                foreach (ExportBccXmlTreeNode child in Children)
                {
                    child.IsChecked = value;
                }

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
            }
        }
    }
}
