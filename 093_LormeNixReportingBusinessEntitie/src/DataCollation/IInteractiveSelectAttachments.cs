/*
 * Contract for choosing an output report's attachments from prompt directories and files; the
 * directory list is passed by ref, so it may be replaced.
 */
using LormeNix.Reporting.BusinessEntities.Output;
using System.Collections.Generic;

namespace LormeNix.Reporting.BusinessEntities.DataCollation
{
    public interface IInteractiveSelectAttachments
    {
        List<string> SelectAttachments(OutputReport outputReport, ref List<string> directoriesForPrompt, List<string> filesForPrompt);
    }
}
