using ILabelSettings = Daldaren.Shared.DisplayProperties.ILabelSettings;

namespace Daldaren.EntityManager
{
    internal partial class GableFramingLabelGenerator
    {
        /// <summary>
        /// The template a label is parsed from: the settings' template in its internal form (the one
        /// the settings grid's internal template hands out).
        /// </summary>
        private static string GetLabelTemplate(ILabelSettings labelSettings)
        {
            return labelSettings.ContainedProps.Template;
        }
    }
}
