/*
 * Holds six production validation messages, where a null or whitespace value means that check
 * raised nothing. FullMessage joins the messages for display, and two flags let the caller decide
 * whether to stop or only warn. The fatal check reads just the production address and
 * selected-groups messages. The non-fatal check reads all six, so it is true whenever the fatal
 * one is.
 */
using System.Linq;

namespace LormeNix.Management.Projects.UI.Services.ProductionGroup
{
    /// <summary>
    /// Used to hold the messages from SendToLormeNixProductionMessageGenerator.
    /// </summary>
    public class SendToLormeNixProductionMessages
    {
        /// <summary>
        /// Each message is stored exactly as given, and null is accepted, since every reader treats
        /// null like blank.
        /// </summary>
        public SendToLormeNixProductionMessages(string allGroupsHaveItemsMessage,
                                             string groupAlreadySentMessage,
                                             string itemDesignStatusMessage,
                                             string looseItemsMessage,
                                             string productionAddressMessage,
                                             string selectedGroupsHaveItemsMessage)
        {
            AllGroupsHaveItemsMessage = allGroupsHaveItemsMessage;
            GroupAlreadySentMessage = groupAlreadySentMessage;
            ItemDesignStatusMessage = itemDesignStatusMessage;
            LooseItemsMessage = looseItemsMessage;
            ProductionAddressMessage = productionAddressMessage;
            SelectedGroupsHaveItemsMessage = selectedGroupsHaveItemsMessage;
        }

        public string AllGroupsHaveItemsMessage { get; }

        public string GroupAlreadySentMessage { get; }

        public string ItemDesignStatusMessage { get; }

        public string LooseItemsMessage { get; }

        public string ProductionAddressMessage { get; }

        public string SelectedGroupsHaveItemsMessage { get; }

        /// <summary>
        /// Returns a string containing all the user messages if they exist.
        /// </summary>
        public string FullMessage()
        {
            // The messages are joined in this fixed order, not in constructor order, with a blank
            // line between each. For example, "A" and "B" become "A\n\nB". DefaultIfEmpty supplies
            // one empty string when none are present, so Aggregate returns an empty string instead
            // of throwing on an empty sequence.
            return new[]
            {
                ProductionAddressMessage,
                SelectedGroupsHaveItemsMessage,
                AllGroupsHaveItemsMessage,
                ItemDesignStatusMessage,
                LooseItemsMessage,
                GroupAlreadySentMessage
            }.Where(message => !string.IsNullOrWhiteSpace(message))
             .DefaultIfEmpty(string.Empty)
             .Aggregate((aggregate, current) => aggregate + "\n\n" + current);
        }

        /// <summary>
        /// Returns true if there are any messages that confirm issues that should cancel the execution.
        /// </summary>
        public bool HasFatalMessage()
        {
            // Only a missing production queue or a selected group without items counts as fatal.
            return new[] { ProductionAddressMessage, SelectedGroupsHaveItemsMessage }.Any(message => !string.IsNullOrWhiteSpace(message));
        }

        /// <summary>
        /// Returns true if there are any messages at all.
        /// </summary>
        public bool HasNonFatalMessage()
        {
            // All six messages are checked, including the two fatal ones.
            return new[]
            {
                AllGroupsHaveItemsMessage,
                ItemDesignStatusMessage,
                LooseItemsMessage,
                ProductionAddressMessage,
                SelectedGroupsHaveItemsMessage,
                GroupAlreadySentMessage
            }.Any(message => !string.IsNullOrWhiteSpace(message));
        }
    }
}
