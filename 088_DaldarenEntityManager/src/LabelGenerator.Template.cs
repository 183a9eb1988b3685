using ILabelSettings = Daldaren.Shared.DisplayProperties.ILabelSettings;

namespace Daldaren.EntityManager
{
    internal partial class LabelGenerator
    {
        /// <summary>
        /// The template a label is parsed from: the settings' internal template.
        /// </summary>
        private static string GetLabelTemplate(ILabelSettings labelSettings)
        {
            return labelSettings.InternalTemplate;
        }
    }
}
