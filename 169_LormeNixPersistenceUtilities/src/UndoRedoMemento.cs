namespace LormeNix.Persistence.Utilities
{
    /// <summary>
    ///     Concrete class for an object which holds an undo redo state snapshot.
    /// </summary>
    public class UndoRedoMemento
    {
        #region Fields

        /// <summary>
        /// One shared instance backs every use of Empty, so changes made through Empty reach all
        /// callers.
        /// </summary>
        private static UndoRedoMemento defaultInstance = new UndoRedoMemento(new object[0], true);
        private bool allValueTypes = false;
        private object[] stateData;
        /// <summary>
        /// int.MinValue marks "not set"; any other value, including negative ones, is returned as
        /// set.
        /// </summary>
        private int stopWalkingAtIndex = int.MinValue; // -2147483648 indicates not set.

        #endregion

        #region Constructors

        /// <summary>
        ///     Creates an instance of <see cref="UndoRedoMemento"/>.
        /// </summary>
        public UndoRedoMemento(object[] data)
        {
            this.stateData = data;
        }

        /// <summary>
        ///     Creates an instance of <see cref="UndoRedoMemento"/>.
        /// </summary>
        public UndoRedoMemento(object[] data, bool isAllValueTypes)
        {
            this.stateData = data;
            this.IsAllValueTypes = isAllValueTypes;
        }

        #endregion

        #region Properties

        /// <summary>
        ///     Returns an empty memento
        /// </summary>
        public static UndoRedoMemento Empty
        {
            get { return defaultInstance; }
        }

        /// <summary>
        ///     Gets or sets whether all members of the memento are value types.
        /// </summary>
        public bool IsAllValueTypes
        {
            get { return this.allValueTypes; }
            set { this.allValueTypes = value; }
        }

        /// <summary>
        ///     Gets or sets the state to indicate in the data array member that starting from this index all
        ///     the state info can be sql inserted as is without having to walk the object hierarchies for
        ///     modified properties.  Typically the first entries in the array represent persisted job data which
        ///     is walked to identify modified values.  The data model/modeling framework is serialized starting
        ///     at this index in the data member array.
        /// </summary>
        public int AllValueTypesFromIndex
        {
            get
            {
                // The IsAllValueTypes flag takes precedence over an explicit index, so every entry
                // counts as insertable from 0.
                if (allValueTypes)
                {
                    return 0;
                }
                else if (this.stopWalkingAtIndex != int.MinValue)
                {
                    return this.stopWalkingAtIndex;
                }
                else
                {
                    // With neither the flag nor an index set, no entry is treated as insertable as
                    // is, so the whole array is walked.
                    return this.stateData.Length;
                }
            }

            set { this.stopWalkingAtIndex = value; }
        }

        /// <summary>
        ///     Gets or sets the encapsulated component.
        /// </summary>
        public object[] StateData
        {
            get { return stateData; }
            set { this.stateData = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Assumeing with the value of "GrowStateDataBy" parameterized in the
        ///     event is the element count of the StateData array Grow it by that
        ///     many elements.  eg: if the underlining StateData array currently has
        ///     a length of 55 and this method is called with 10 in the parameter
        ///     the underlining StateData array will be resized to length 65.
        /// </summary>
        /// <returns>int holding the value of StateData array's length subtracted by the argument</returns>
        public int GrowStateDataBy(int growLength)
        {
            // With no array yet, the new slots start at 0, so 0 is returned as the first free
            // index.
            if (stateData == null)
            {
                this.stateData = new object[growLength];
                return 0;
            }
            else
            {
                // Existing entries keep their positions. For example, a length of 55 grown by 10
                // gives 65 slots, and 55 is returned as the index of the first new slot.
                object[] eventDataArray = stateData;
                this.stateData = new object[eventDataArray.Length + growLength];
                eventDataArray.CopyTo(stateData, 0);
                return eventDataArray.Length;
            }
        }

        /// <summary>
        ///     A null safe method to convert a <see cref="List{T}"/> into an array.
        /// </summary>
        /// <typeparam name="T">The type of object in the list to convert.</typeparam>
        /// <param name="list">The <see cref="List{T}"/> to convert to an array.</param>
        /// <returns>
        ///     Returns null if the specified list is null.
        /// </returns>
        public static T[] ToArraySafe<T>(System.Collections.Generic.List<T> list)
        {
            if (null == list)
            {
                return null;
            }
            else
            {
                return System.Linq.Enumerable.ToArray(list);
            }
        }

        /// <summary>
        ///     A null safe method to convert an array into a <see cref="List{T}"/>.
        /// </summary>
        /// <typeparam name="T">The type of object in the array to convert.</typeparam>
        /// <param name="array">The array to convert to a <see cref="List{T}"/>.</param>
        /// <returns>
        ///     Returns null if the specified array is null.
        /// </returns>
        public static System.Collections.Generic.List<T> ToListSafe<T>(T[] array)
        {
            if (null == array)
            {
                return null;
            }
            else
            {
                return System.Linq.Enumerable.ToList(array);
            }
        }

        #endregion
    }
}
