/*
 * Groups modules, parts and processings under a layer number. Each list stays null until a caller
 * assigns it.
 */
using System.Collections.Generic;

namespace LormeNix.Production.Output.BTL
{
    public class BTLLayer
    {
        #region Properties

        public string LayerNumber { get; set; }

        public List<BTLModule> Modules { get; set; }

        public List<BTLPart> Parts { get; set; }

        public List<BTLProcessing> Processings { get; set; }
        #endregion
    }
}
