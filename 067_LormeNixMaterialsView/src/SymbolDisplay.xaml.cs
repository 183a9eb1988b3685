/*
 * A WPF Border that exposes two labels and a canvas from its markup as properties, so other code
 * can reach them.
 */
using System.Windows.Controls;
using System.Windows;
using LormeNix.Materials.Model;
using LormeNix.Common;
using LormeNix.Foundation.UI;

namespace LormeNix.Materials.View
{
    public partial class SymbolDisplay : Border
    {
        #region Fields

        #endregion

        #region Constructor

        public SymbolDisplay() : base()
        {
            // Loads the XAML markup; the label and canvas properties are only usable after this
            // has run.
            InitializeComponent();
        }

        #endregion

        #region Properties

        public Label SymbolIdLabel
        {
            get => _symbolIdLabel;
            set => _symbolIdLabel = value;
        }

        public Label SymbolIsUserDefinedLabel
        {
            get => _symbolIsUserDefinedLabel;
            set => _symbolIsUserDefinedLabel = value;
        }

        /// <summary>
        /// Unlike the labels, the canvas has no setter, so callers can draw on it but not replace
        /// it.
        /// </summary>
        public Canvas SymbolCanvas => _symbolCanvas;

        #endregion
    }
}
