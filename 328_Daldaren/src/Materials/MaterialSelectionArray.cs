/*
 * Keeps an array of selections and checks whether a wrapper's underlying selection is one of them
 * by reference.
 */
namespace Daldaren.Materials
{
    public class MaterialSelectionArray
    {
        MaterialSelection[] _array;

        public MaterialSelectionArray()
        {
            _array = new MaterialSelection[0];
        }

        public MaterialSelectionArray(MaterialSelection[] array)
        {
            // The caller's array is stored by reference, not copied.
            _array = array;
        }

        public bool Contains(MaterialSelectionBase msb)
        {
            // A wrapper with no selection is never contained. Matching is by reference, so a copy
            // with equal contents is not found.
            MaterialSelection ms = msb.MaterialSelection;
            if (ms == null)
                return false;
            foreach (MaterialSelection value in _array)
                if (ms == value)
                    return true;
            return false;
        }
    }
}
