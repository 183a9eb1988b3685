using LormeNix.FabricatedItems;
using LormeNix.ModeledTruss;
using System.Collections.Generic;

namespace LormeNix.TrussDesignEngine.Commands
{
    /// <summary>
    ///  Creates truss with multiple raked chords(printed in 2D).
    /// </summary>
    public abstract class MultipleDropTopTrussCommand : TrussDesignEngineCommand
    {
        /// <summary>
        /// The public command value defined in enum <see cref="TrussDesignEngineCommandIdentifier"/>
        /// </summary>
        public sealed override TrussDesignEngineCommandIdentifier CommandID
        {
            // Sealed so every host implementation reports the drop top identifier; the chord list
            // and settings are the only variation.
            get
            {
                // Routing for this command depends on this value alone; the chord list passed
                // later is not part of the identity.
                return TrussDesignEngineCommandIdentifier.MultipleDropTopTrussCommand;
            }
        }

        /// <summary>
        /// Determines if the command can be executed.
        /// </summary>
        /// <param name="modeledTruss">The modeled truss.</param>
        /// <param name="chords">List of chord members to create drop top</param>
        /// <returns>
        ///   <c>true</c> if the string of paths selected can be raked; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool CanExecute(IModeledTrussFrame modeledTruss, List<ITrussMember> chords);

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="modeledTruss">The modeled truss.</param>
        /// <param name="chords">List of Chords to create drop top</param>
        /// <param name="droptopSettings">Drop top properties.</param>
        /// <returns>
        /// Returns true if the command successfully executes.
        /// </returns>
        public abstract bool Execute(IModeledTrussFrame modeledTruss, List<ITrussMember> chords, LormeNix.ModeledTruss.RakingTopChordData.IRakingTopChordData droptopSettings);
    }
}
