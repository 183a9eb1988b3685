/*
 * Holds where a delivery goes: site name, lot number, subdivision and coordinates kept as strings,
 * set once by the constructor. The delivery area name and valid delivery days are filled in later
 * through setters, and a delivery note is exposed as plain and formatted text by reading through a
 * replaceable NoteData.
 */
namespace LormeNix.Management.Reporting.Entities
{
    public class DeliveryAreaData
    {
        #region Private Fields
        private string _siteName;
        private string _lotNumber;
        private string _subdivision;
        private string _deliveryArea;
        private string _validDeliveryDays;
        private string _latitude;
        private string _longitude;
        /// <summary>
        /// Starts as a note built from an empty string, so the note getters have an object to read
        /// before NoteData is ever assigned.
        /// </summary>
        private NoteData _note = new NoteData(string.Empty);
        #endregion

        #region Constructors

        public DeliveryAreaData(string siteName, string lotNumber, string subdivision, string latitude, string longitude)
        {
            this._siteName = siteName;
            this._lotNumber = lotNumber;
            this._subdivision = subdivision;
            this._latitude = latitude;
            this._longitude = longitude;
        }
        #endregion

        #region Properties

        public string SiteName
        {
            get { return this._siteName; }
        }

        public string LotNumber
        {
            get { return this._lotNumber; }
        }

        public string Subdivision
        {
            get { return this._subdivision; }
        }


        public string DeliveryArea
        {
            get { return this._deliveryArea; }
            set { this._deliveryArea = value; }
        }

        public string ValidDeliveryDays
        {
            get { return this._validDeliveryDays; }
            set { this._validDeliveryDays = value; }
        }

        public string Latitude
        {
            get { return this._latitude; }
        }

        public string Longitude
        {
            get { return this._longitude; }
        }


        /// <summary>
        /// Reads through the current NoteData on each call, so replacing NoteData changes what this
        /// returns; with NoteData set to null this getter throws.
        /// </summary>
        public string DeliveryNote
        {
            get { return this._note.Note; }
        }

        public string DeliveryFormattedNote
        {
            get { return this._note.FormattedNote; }
        }

        public NoteData NoteData
        {
            get { return this._note; }
            set { this._note = value; }
        }
        #endregion
    }
}
