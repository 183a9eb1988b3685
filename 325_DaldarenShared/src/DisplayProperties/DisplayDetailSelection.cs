/*
 * Records which construction detail is chosen and the folder of the library it comes from, for
 * editing in a property grid through the attached editor and converter. Equality, hashing and
 * copying use only these two strings, so the non-serialized Library reference never affects
 * whether two selections match.
 */
using LormeNix.DisplayProperties;
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Daldaren.Shared.DisplayProperties
{
    [Editor(typeof(DetailSelectionEditor), typeof(UITypeEditor))]
    [UIAutoTypeEditor(true)]
    [TypeConverter(typeof(DetailConverter))]
    [Serializable]
    public class DisplayDetailSelection
    {
        #region Public members
        private string selectedDetail;

        [Browsable(false)]
        public string SelectedDetail
        {
            get { return selectedDetail; }
        }

        private string libraryFolder;

        [Browsable(false)]
        public string LibraryFolder
        {
            get { return libraryFolder; }
        }

        /// <summary>
        /// Marked NonSerialized, so a deserialized instance has no library until one is assigned
        /// again.
        /// </summary>
        [NonSerialized]
        public ConstructionDetailLibraryProperties Library;
        #endregion

        #region Constructors
        /// <summary>
        /// Empty strings rather than null keep ToString, Equals and GetHashCode usable on a new
        /// instance.
        /// </summary>
        public DisplayDetailSelection()
        {
            selectedDetail = string.Empty;
            libraryFolder = string.Empty;
        }

        public DisplayDetailSelection(ConstructionDetailLibraryProperties lib, string selection, string libFolder)
        {
            selectedDetail = selection;
            Library = lib;
            libraryFolder = libFolder;
        }

        #region copy constructors
        /// <summary>
        /// Takes only the two strings; Library stays unset on the copy.
        /// </summary>
        public DisplayDetailSelection(DisplayDetailSelection selectionToCopy)
        {
            selectedDetail = selectionToCopy.selectedDetail; 
            libraryFolder = selectionToCopy.libraryFolder;         
        }
        #endregion
        #endregion
        #region Overrides
         /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return selectedDetail;
        }

        /// <summary>
        /// A non-null instance of this class or a subclass matches when both strings are equal by
        /// ordinal comparison. Null or another type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool isSame = false;
            DisplayDetailSelection other = obj as DisplayDetailSelection;
            if(other != null)
            {
                isSame = this.selectedDetail == other.selectedDetail && this.libraryFolder == other.libraryFolder;
            }
            return isSame;
        }

        /// <summary>
        /// Both strings must be non-null here, because GetHashCode is called on each of them.
        /// </summary>
        public override int GetHashCode()
        {
            return this.selectedDetail.GetHashCode() ^ this.libraryFolder.GetHashCode();
        }

        public static bool operator ==(DisplayDetailSelection a, DisplayDetailSelection b)
        {
            // The object casts compare references, so this operator does not call itself. Two
            // nulls are equal.
            return ((object)a == null) ? (object)b == null : a.Equals(b);
        }

        public static bool operator !=(DisplayDetailSelection a, DisplayDetailSelection b)
        {
            return !(a == b);
        }
        #endregion
    }
}
