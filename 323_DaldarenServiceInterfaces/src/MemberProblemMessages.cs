using System.Linq;
using Daldaren.ServiceInterfaces.Messages;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A member problem's messages that one process raised (part 204's wall finds and clears the
    /// messages of its posting so).
    /// </summary>
    public static class MemberProblemMessages
    {
        /// <summary>
        /// The problem's errors and warnings whose type the process raised.
        /// </summary>
        public static MessageCollection GetMessages(this IMemberProblem problem, MessageOrigin origin)
        {
            MessageCollection result = new MessageCollection();
            foreach (Severity severity in new[] { Severity.Error, Severity.Warning })
            {
                MessageCollection messages = problem.GetMessages(severity);
                if (messages != null)
                    result.AddRange(messages.Where(message => message.Type != null && message.Type.Origin == origin));
            }
            return result;
        }
    }
}
