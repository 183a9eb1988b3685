using System.Collections.Generic;

namespace LormeNix.Reporting.DesignerModel.ComparisonEngine
{
    /// <summary>
    /// A stable merge sort of a list in place: items that compare equal keep their order. The
    /// buffer is kept between sorts and grows to the longest list sorted.
    /// </summary>
    internal class MergeSorter<T>
    {
        private T[] _buffer;

        internal MergeSorter(int capacity)
        {
            _buffer = new T[capacity];
        }

        internal void Sort(IList<T> list, IComparer<T> comparer)
        {
            if (_buffer.Length < list.Count)
                _buffer = new T[list.Count];
            Sort(list, comparer, 0, list.Count);
        }

        private void Sort(IList<T> list, IComparer<T> comparer, int start, int end)
        {
            if (end - start < 2)
                return;
            int middle = (start + end) / 2;
            Sort(list, comparer, start, middle);
            Sort(list, comparer, middle, end);
            int left = start, right = middle, index = start;
            while (left < middle && right < end)
                _buffer[index++] = comparer.Compare(list[right], list[left]) < 0 ? list[right++] : list[left++];
            while (left < middle)
                _buffer[index++] = list[left++];
            while (right < end)
                _buffer[index++] = list[right++];
            for (int i = start; i < end; i++)
                list[i] = _buffer[i];
        }
    }
}
