/*
 * Pairs a list of BTL processings with a list of BTLPart objects; both lists start null.
 */
using System.Collections.Generic;

namespace LormeNix.Production.Output.BTL
{
    public class BtlRawPart
    {
        #region Public Properties

        public List<BTLProcessing> Processings { get; set; }
        public List<BTLPart> Parts { get; set; }

        #endregion Public Properties
    }
}
