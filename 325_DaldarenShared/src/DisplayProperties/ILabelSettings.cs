namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A label setting as the job hands it out (CreatePropertiesFromType): the settings it shows
    /// and their font (part 204's wood wall spaces its dimensions by the font size, part 215 draws
    /// design text with it). The grid's label settings give them.
    /// </summary>
    public interface ILabelSettings
    {
        LabelSettingsBase ContainedProps { get; }

        OptiFont Font { get; }

        /// <summary>
        /// The label template in its internal form (part 088 parses labels from it).
        /// </summary>
        string InternalTemplate { get; }
    }

    public abstract partial class DisplayLabelSettingsBase : ILabelSettings
    {
        OptiFont ILabelSettings.Font
        {
            get { return ContainedProps.Font; }
        }
    }
}
