/*
 * Holds an ordered list of TableRow objects on top of CollectionBase, with methods and an indexer
 * that take and return TableRow.
 */
using System.Collections;

namespace Daldaren.Shared.DrawingPrimitives {
    public class TableRowCollection : CollectionBase {
        
        public TableRowCollection() {
        }
        
        public int Add(TableRow row) {
            return List.Add(row);
        }
        
        public void Insert(TableRow row, int index) {
            // An index equal to Count appends the row at the end; any other index goes to
            // List.Insert, which shifts later rows up by one.
            if ((index == Count)) {
                List.Add(row);
            }
            else {
                List.Insert(index, row);
            }
        }
        
        public void Remove(TableRow row) {
            List.Remove(row);
        }
        
        public TableRow this[int index] {
            get {
                return ((TableRow)(List[index]));
            }
            set {
                List[index] = value;
            }
        }
    }
}
