/*
 * Pairs a grid row handle with an arbitrary object; both can be reassigned after construction, so
 * one instance can follow a row.
 */
namespace LormeNix.Projects.UI.Groups
{
    public class DxGridRowObject
    {
        private int _rowHandle;
        /// <summary>
        /// Typed as object, so callers must cast it back.
        /// </summary>
        private object _object;

        public DxGridRowObject(int rowHandle, object obj)
        {
            _rowHandle = rowHandle;
            _object = obj;
        }

        public int RowHandle
        {
            get => _rowHandle;
            set => _rowHandle = value;
        }

        public object Object
        {
            get => _object;
            set => _object = value;
        }
    }
}
