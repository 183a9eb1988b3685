using System.Linq;
using LormeNix.Foundation.ResourceManagement;

namespace LormeNix.Foundation.Validation
{
    public partial class BrokenRule
    {
        /// <summary>
        /// The text to show: the message itself, or the one the global resources hold under its
        /// id, formatted with the parameters.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                string message = IsMessage ? MessageOrMessageID : GlobalResources.GetString(MessageOrMessageID);
                return Parameters.Count == 0 ? message : string.Format(message ?? string.Empty, Parameters.ToArray<object>());
            }
        }
    }
}
