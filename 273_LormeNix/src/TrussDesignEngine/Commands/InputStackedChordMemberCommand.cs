using LormeNix.IntegrationInterfaces.Resources;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    /// Creates a completely formed stacked chord.
    /// </summary>
    public abstract class InputStackedChordMemberCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// Determines if a stacked chord member can be input without the need
        /// for pitchbreaks at the ends of the member.
        /// </summary>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <returns>True if a two members can be formed</returns>
        public abstract bool CanExecute(ModeledTruss.IModeledTrussFrame trussFrame);


        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="trussFrame">Modeled truss frame</param>
        /// <param name="memberReferenceLine">
        /// A reference line from which the chord member (in the desired quantity) can
        /// be placed in alignment. Since the start-cut and end-cut lines normally
        /// perform the same job, these reference lines normally will not be used. The
        /// exception to this scenario is when either the start-cut or end-cut lines 
        /// are omitted. In such a case, the referenec lines will be used to provide a
        /// angle and alignment context to the resulting chords.
        /// </param>
        /// <param name="startCutLine">
        /// A line from which to measure the start of the member or the starting extension
        /// distance followed by a line to which the start of the member would will be
        /// cut.
        /// </param>
        /// <param name="endCutLine">
        /// A line from which to measure the end of the member or the ending extension
        /// distance followed by a line to which the end of the member would will be cut.
        /// </param>
        /// <param name="startExtension">
        /// If the startCutLine is nulll, then a starting length from the reference line
        /// to cut the start of the member. If the startCutLine is not null, then a 
        /// amount by which to extend the starting cut location from the start-cut line.
        /// </param>
        /// <param name="endExtension">
        /// If the endCutLine is nulll, then a ending length from the reference line
        /// to cut the end of the member. If the endCutLine is not null, then a 
        /// amount by which to extend the ending cut location from the end-cut line.
        /// </param>
        /// <param name="numberOfChords">Specifies the numebr of chord members to be placed.</param>
        /// <param name="useStockLength">
        /// True to enable this command to internally failover to use a point-slope model or
        /// point-to-point model if the parallel model determines that the input data is 
        /// accomodating of creating a simple stock length. False to fully listen to the data
        /// provided by the calling function and not consider any method except the parallel.
        /// </param>
        /// <param name="inputSettings">
        /// Member input settings leveraged by the added member.
        /// </param>
        /// <returns>True if the resulting command completes successfully.</returns>
        public abstract bool Execute(ModeledTruss.IModeledTrussFrame trussFrame, FabricatedItems.IMLine memberReferenceLine, FabricatedItems.IMLine startCutLine, FabricatedItems.IMLine endCutLine, float startExtension, float endExtension, NumberOfChords numberOfChords, bool useStockLength, IMemberInputSettings inputSettings);


        /// <summary>
        /// Returns the command identifier.
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed, so every subclass reports InputStackedChordMember.
            get { return TrussDesignEngineCommandIdentifier.InputStackedChordMember; }
        }

        /// <summary>
        /// Specifies the available options for the quantity of chord to be stacked.
        /// </summary>
        public enum NumberOfChords
        {
            /// <summary>
            /// Double is the first member, so default(NumberOfChords) means two chords.
            /// </summary>
            Double,
            Triple
        }
    }
}
