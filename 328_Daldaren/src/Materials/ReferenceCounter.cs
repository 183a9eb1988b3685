/*
 * Pairs an arbitrary object with an integer count that callers read and set directly. Nothing here
 * increments or decrements the count on its own.
 */
namespace Daldaren.Materials
    {
    public class ReferenceCounter
        {
        /// <summary>
        /// Starts at zero, since the constructor sets only the reference.
        /// </summary>
        private int count;
        private object reference;
        public int Count
            {
            get
                {
                return count;
                }
            set
                {
                count = value;
                }
            }
        public object Reference
            {
            get
                {
                return reference;
                }
            set
                {
                reference = value;
                }
            }

        /// <summary>
        /// The count stays zero until a caller sets Count.
        /// </summary>
        public ReferenceCounter(object o)
            {
            reference = o;
            }


        }
    }
