using System.Collections;
using System.Windows.Forms;

namespace LanteNor.Units.UIDesign
{
    /// <summary>
    /// Diálogo que lista los elementos de una colección para elegir uno o varios.
    /// </summary>
    internal class CollectionItemSelectionDialog : Form
    {
        #region Fields
        private readonly ListBox _list = new ListBox();
        #endregion

        #region Constructor
        /// <summary>
        /// Nuevo diálogo
        /// </summary>
        /// <param name="items">Elementos a listar</param>
        /// <param name="selected">Elemento seleccionado al abrir</param>
        /// <param name="multiSelect">Permite elegir varios elementos</param>
        public CollectionItemSelectionDialog(IEnumerator items, object selected, bool multiSelect)
        {
            _list.Dock = DockStyle.Fill;
            _list.SelectionMode = multiSelect ? SelectionMode.MultiExtended : SelectionMode.One;
            while (items.MoveNext())
            {
                _list.Items.Add(items.Current);
            }
            _list.SelectedItem = selected;

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(_list);
            Controls.Add(ok);
            AcceptButton = ok;
            StartPosition = FormStartPosition.CenterParent;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Elementos elegidos.
        /// </summary>
        public IEnumerable SelectedItems
        {
            get { return _list.SelectedItems; }
        }
        /// <summary>
        /// Elemento elegido.
        /// </summary>
        public object SelectedItem
        {
            get { return _list.SelectedItem; }
        }
        #endregion
    }
}
