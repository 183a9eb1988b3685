/*
 * Extends a mark with a style number and a text font size, and clones itself through a copy
 * constructor that first copies the mark fields.
 */
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.DriverControlImplementations
{
    [global::System.Serializable]
    public class OutputBladePrint : OutputMark, IOutputBladePrint
    {
        #region Constructor(s)

        public OutputBladePrint()
        { }

        public OutputBladePrint(OutputBladePrint outputBladePrint) : base(outputBladePrint)
        {
            Style = outputBladePrint.Style;
            TextFontSize = outputBladePrint.TextFontSize;
        }

        #endregion

        #region IOutputTransferMark Properties

        public int Style { get; set; }
        public int TextFontSize { get; set; }

        #endregion
        #region IOutputTransferFeature Methods

        /// <summary>
        /// Declared with new, so it hides the OutputMark Clone: which Clone runs depends on the
        /// static type of the reference it is called through.
        /// </summary>
        public new IOutputPieceFeature Clone()
        {
            return new OutputBladePrint(this);
        }

        #endregion
    }
}
