/*
 * Keeps an ordered list of member polygons together with one heel offset, which is reset and
 * copied along with the list. The indexer clamps reads and appends on out-of-range writes, and
 * GetAt reads through it.
 */
using System;
using System.Runtime.Serialization;
using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Defaults;

namespace LormeNix.Pieces
{
    [Serializable]
    public class MemberPolyCollection : ExtendedList<MemberPoly>, ISerializable
    {
        #region Member varibles
        /// <summary>
        /// Gets or sets the heel offset.
        /// </summary>
        /// <value>Heel offset.</value>
        private float _heelOffset;
        #endregion Member varibles

        #region Construction

        public MemberPolyCollection()
        {
        }
		public MemberPolyCollection( int size )
		{
            Initialize(size);
		}
        /// <summary>
        /// Resets both the list and the heel offset; the sized constructor relies on this before
        /// adding its null slots.
        /// </summary>
        public override void Initialize()
        {
            Clear();
            _heelOffset = 0.0f;
        }
		private void Initialize( int size )
		{
            Initialize();
            // A size of 4 leaves four null entries, so reads through the indexer can return null.
            for( int i = 0; i < size; i++ )
			{
                Add(null);
			}
		}

        #region Property

        /// <summary>
        /// Gets or sets the heel offset. Heel offset is the
        /// perpendicular offset from the vertical plane
        /// of the center of the first member (see p. 122 LormeNix
        /// TPl DT 2009).
        /// </summary>
        /// <value>The heel offset.</value>
        public float HeelOffset
        {
            get { return _heelOffset; }
            set { _heelOffset = value; }
        }

        public new MemberPoly this[int index]
        {
            // With two entries, index 7 reads entry 1 and index -3 reads entry 0; an empty list
            // returns null.
            get
            {
                return (Count > 0 ? base[boundIndex(index)] : null); 
            }
            set
            {
                if (0 <= index && index < Count)
                {
                    base[boundIndex(index)] = value;
                }
                else
                {
                    // An out-of-range index, such as 7 with two entries, adds the value at the end
                    // rather than at that position.
                    Add(value);
                }
            }
        }
        private int boundIndex(int index)
        {
            return (index <= 0 ? 0 : (index >= Count ? Count - 1 : index));
        }

        #endregion Property
        #endregion Construction

        public MemberPoly GetAt(int index)
        {

            return (this[index]);
        }

        /// <summary>
        /// Copies the specified from.
        /// </summary>
        /// <param name="from">From.</param>
        public override void Copy( ExtendedList<MemberPoly> from )
        {
            if (from == null || this == from)
            {
                return;
            }
            // The base copies the entries first; the heel offset is taken only when the source is
            // a MemberPolyCollection, and otherwise keeps its current value.
            base.Copy(from);
            MemberPolyCollection memberPolyCollection = from as MemberPolyCollection;
            if ( memberPolyCollection != null )
            {
                this.HeelOffset = memberPolyCollection.HeelOffset;
            }
        }

        #region ISerializable Members

        protected MemberPolyCollection(SerializationInfo info, StreamingContext context) : base(info, context)
        {

        }
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        #endregion
    };
}
