/*
 * Holds any number of truss-to-bearing details and writes a count line followed by each detail's
 * fields. The array is never null because it starts empty and the setter replaces a null with an
 * empty array. XmlArrayItem names each entry "Detail" inside the Details element.
 */
namespace LormeNix.Aegis.TransferCenterPlugin.Schema
{
    /// <summary>
    /// Container for request of type "truss to bearing connection"
    /// </summary>
	public sealed class TrussToBearingConnection
	{
        #region Fields

        private TrussToBearingConnectionDetail[] _details = new TrussToBearingConnectionDetail[] { };

        #endregion

        #region Properties

        [System.Xml.Serialization.XmlArray]
        [System.Xml.Serialization.XmlArrayItem(ElementName = "Detail")]
        public TrussToBearingConnectionDetail[] Details
        {
            set { _details = (value == null) ? new TrussToBearingConnectionDetail[] { } : value; }
            get { return _details; }
        }

        #endregion

        /// <summary>
        /// Formatted text of the request for submission
        /// </summary>
        public string SubmitString
        {
            get
            {
                // Example: two details give "2 Detail(s) were requested", a blank line, then each
                // detail's lines; zero details give only the count line.
                var detailCount = Details.Length;
                string returnStr = detailCount.ToString() + " Detail(s) were requested\n\n";

                
                for (var i = 0; i < detailCount; ++i)
                {                   
                    returnStr += "Label: " + Details[i].Label + "\n";
                    returnStr += "Bearing Material: " + Details[i].BearingMaterial.ToString() + "\n";
                    returnStr += "Truss A Number(s): " + Details[i].TrussANumbers + "\n";
                    returnStr += "Design Reaction: " + Details[i].DesignReaction + " " + Details[i].DesignReactionDirection.ToString() + "\n";

                    // The second reaction is printed only when it is not empty, and its direction
                    // is added unless it is None. A reaction "5" with direction Down prints
                    // "Design Reaction: 5 Down".
                    string secDesignReaction = Details[i].DesignReactionIfNeeded;
                    string secDirection = "";
                    if( secDesignReaction.Length > 0 )
                    {
                        if( Details[i].DesignReactionIfNeededDirection != Direction.None )
                        {
                            secDirection = Details[i].DesignReactionIfNeededDirection.ToString();
                        }

                        returnStr += "Design Reaction: " + secDesignReaction + " " + secDirection +"\n\n";
                    }
                   
                }

                return returnStr;
            }
       }
	}
}
