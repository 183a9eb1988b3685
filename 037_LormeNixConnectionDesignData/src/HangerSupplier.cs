using LormeNix.ConnectionDesign.XmlDatabase;

namespace LormeNix.ConnectionDesign.Data
{
    /// <summary>
    /// Supplier record stored in the XML database. Title doubles as its legacy identifier.
    /// </summary>
    public class HangerSupplier : XmlDatabaseObject
    {
        /// <summary>
        /// Both strings start empty rather than null, but the setters accept null.
        /// </summary>
        private string _title = string.Empty;
        private string _description = string.Empty;
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="HangerSupplier" /> class.
        /// </summary>
        public HangerSupplier()
        { }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        #endregion constructors

        #region methods
        /// <summary>
        /// Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool DataEquals(object obj)
        {
            if (this == null || obj == null)
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }

            HangerSupplier compareObj = (HangerSupplier)obj;
            // Static object.Equals handles a null on either side, so two null titles compare
            // equal.
            if (Equals(Description, compareObj.Description) &&
                Equals(Title, compareObj.Title))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Suppliers are identified by Title, so two suppliers with the same title share an id, and
        /// renaming one changes its id.
        /// </summary>
        public override string LegacyId()
        {
            return Title;
        }
        #endregion methods
    }
}
