using System;
using System.Globalization;
using LormeNix.TrussBase;


namespace LormeNix.Information
{
    /// <summary>
    /// Creation Information class. This class contains the name of the seat and the date the analyze was performed.
    /// </summary>
    [Serializable]
    public class CreationInfo : AlmedexCreationInfo
    {
        #region _Private_Properties_

        /// <summary>
        /// The property accessors expose this value as given, without transforming it.
        /// </summary>
        private string _encryptedSeatID;
        private string _analyzeDate;

        #endregion

        #region _Public_Properties_

        /// <summary>
        /// Gets or sets the seat ID
        /// </summary>
        public string SeatID
        {
            get { return _encryptedSeatID; }
            set { _encryptedSeatID = value; }
        }

        /// <summary>
        /// Gets or sets the date analyze process was performed
        /// </summary>
        public string AnalyzeDate
        {
            get{ return _analyzeDate; }
            set{ _analyzeDate = value; }
        }
        #endregion

        /// <summary>
        /// The result is an int, 1000 times the leading numeric token of AnalyzeDate, or 0 when
        /// there is none.
        /// </summary>
        public int AnalyzeVersion()
        {
          return GetVersion(AnalyzeDate);
        }

        /// <summary>
        /// The argument is only checked for a dot. The split always reads the _analyzeDate field,
        /// whatever string is passed in.
        /// </summary>
        private int GetVersion(String dateString)
        {
          int retVal = 0;
          // A null date string throws here. The value left by Initialize is empty, which gives 0.
          if (dateString.Contains("."))
          {
            String[] strArray = _analyzeDate.Split(' ');
            if (strArray[0].Contains(".")) // version.seconds
            {
              // Example: "4.125 xyz" gives 4.125 * 1000 = 4125. float.Parse uses the invariant
              // culture and throws on a token it cannot read.
              retVal = (int)(float.Parse(strArray[0], CultureInfo.InvariantCulture) * 1000.0f);
            }
          }
          return retVal;
        }

        /// <summary>
        /// Initializes the class variables
        /// </summary>
        public override void Initialize()
        {
            // Base state is reset first, then the derived fields are set to empty.
            base.Initialize();

            this.SeatID = String.Empty;
            this.AnalyzeDate = String.Empty;
        }

        /// <summary>
        /// Make a copy of a CreationInfo object.
        /// </summary>
        /// <param name="from">Specified CreationInfo.</param>
        public virtual void Copy(CreationInfo from)
        {
            // A null or self source is a no-op.
            if (null == from || ReferenceEquals(this, from))
            {
                return;
            }

            // Copy base members
            base.Copy(from);

            // Copy derived members
            this.SeatID = from.SeatID;
            // The base members are copied before these derived ones.
            this.AnalyzeDate = from.AnalyzeDate;
        }
    }
}
