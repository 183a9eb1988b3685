using System.Collections;

namespace LanteNor.Units.UIDesign
{
    /// <summary>
    /// Objeto cuyo valor se elige entre los elementos de una colección (UIListEditableEditor).
    /// </summary>
    public interface IListEditable
    {
        /// <summary>
        /// Elementos entre los que se elige.
        /// </summary>
        IEnumerator ParentCollection { get; }
    }
}
