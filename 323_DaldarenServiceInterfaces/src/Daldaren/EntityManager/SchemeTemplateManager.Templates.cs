using System;
using System.Collections.Generic;
using Daldaren.Shared;

namespace Daldaren.EntityManager
{
    public static partial class SchemeTemplateManager
    {
        /// <summary>
        /// The schemes saved under the template's name for the facility, one for each settings
        /// type that has one.
        /// </summary>
        public static List<Scheme> GetTemplateSchemes(string templateName, Guid facilityID)
        {
            List<Scheme> found = new List<Scheme>();
            if (string.IsNullOrEmpty(templateName))
                return found;
            lock (schemes)
            {
                foreach (KeyValuePair<Tuple<string, Guid>, List<Scheme>> pair in schemes)
                {
                    if (pair.Key.Item2 != facilityID)
                        continue;
                    Scheme scheme = pair.Value.Find(existing => string.Equals(existing.Name, templateName, StringComparison.CurrentCultureIgnoreCase));
                    if (scheme != null)
                        found.Add(scheme);
                }
            }
            return found;
        }

        /// <summary>
        /// A new job takes the template the program's settings hold (the current one, as the
        /// services keep it) without asking: the step shows no selector and answers as if its
        /// choice was accepted unchanged.
        /// </summary>
        public static void SetSelectedTemplateFromProgramSettings(CommandStep step)
        {
            step.ModalGridStyle = null;
            step.UserMessage.Buttons = CommandStep.MessageSettings.MessageButtons.None;
        }
    }
}
