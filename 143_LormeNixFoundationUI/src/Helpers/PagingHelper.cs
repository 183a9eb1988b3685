/*
 * Splits any non-generic collection into pages of fixed size, numbered from 1. GetTotalPage rounds
 * the page count up, and GetPage uses it to reject page numbers past the end. GetPage then walks
 * the collection's enumerator once and copies only the items whose position falls inside the
 * requested page into a new ObservableCollection.
 */
using System.Collections;
using System.Collections.ObjectModel;

namespace LormeNix.Foundation.UI.Helpers {
    public class PagingHelper {
        public static int GetTotalPage(ICollection source, int pageSize) {
            // Integer division, then a round up on any remainder: 25 items at 10 per page give 2,
            // then 3. pageSize must be non-zero, or the division throws.
            var iReturnValue = source.Count/pageSize; 
            iReturnValue = source.Count%pageSize > 0 ? iReturnValue + 1 : iReturnValue;
            return iReturnValue;
        }

        public static ObservableCollection<object> GetPage(ICollection source, int pageSize, int pageNumber) {
            var iReturnValue = new ObservableCollection<object>();
            var totalPages   = GetTotalPage(source, pageSize);
            // Page numbers start at 1 and the end bound is exclusive, so page 3 of size 10 covers
            // indexes 20 to 29.
            var fromIndex    = (pageNumber - 1)*pageSize;
            var toIndex      = fromIndex + pageSize;

            //Check and validate record-ranges
            fromIndex = fromIndex < 0                 ? 0 : fromIndex;
            // Clamping the end to Count trims the last page: with 25 items, page 3 becomes 20 to
            // 24. Page 0 clamps to the range 0 to 0 and returns nothing.
            toIndex   = toIndex > source.Count        ? source.Count : toIndex;
            
            // If invalid arguments, exit
            if(fromIndex > source.Count || fromIndex < 0 || pageNumber > totalPages || source.Count == 0) {
                return iReturnValue;
            }

            IEnumerator enumerator = source.GetEnumerator();

            int index = 0;
            while(enumerator.MoveNext()) {
                if(index >= fromIndex && index < toIndex) {
                    object item = enumerator.Current;
                    iReturnValue.Add(item);
                }
                index += 1;

                // there is no need to continue iterating collection
                if(index > toIndex) {
                    break;
                }
            }

            return iReturnValue;
        }
    }
}
