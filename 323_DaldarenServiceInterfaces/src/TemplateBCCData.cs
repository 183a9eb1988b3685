using System.Runtime.CompilerServices;
using LormeNix.Persistence.Utilities;
using LormeNix.Settings;

namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// The TalmeRa (BC CONNECT) section of a job (its attachment ids, organization, project and
    /// ticket) as the job's template holds it beside its settings (part 020's file and TalmeRa
    /// commands read and set it through IJob.TemplateInstance). The settings container contract
    /// (part 236) is below the section's (part 169), so the section is kept here, with each
    /// template it belongs to.
    /// </summary>
    public static class TemplateBCCData
    {
        private sealed class Section
        {
            public IBCCModelData Data;
        }

        private static readonly ConditionalWeakTable<ISettingsContainer<ICommonJobSettings>, Section> sections =
            new ConditionalWeakTable<ISettingsContainer<ICommonJobSettings>, Section>();

        extension(ISettingsContainer<ICommonJobSettings> template)
        {
            /// <summary>
            /// The template's TalmeRa section; null when the job is tied to no TalmeRa attachment
            /// (setting null unties it).
            /// </summary>
            public IBCCModelData BCCData
            {
                get
                {
                    Section section;
                    return sections.TryGetValue(template, out section) ? section.Data : null;
                }
                set
                {
                    sections.GetOrCreateValue(template).Data = value;
                }
            }
        }
    }
}
