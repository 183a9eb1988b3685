using Daldaren.Shared.DisplayProperties;

namespace Daldaren.ServiceInterfaces
{
    public partial interface IJob
    {
        /// <summary>
        /// The job's TalmeRa (BC CONNECT) properties: its location, project and design service
        /// ticket (parts 020, 033).
        /// </summary>
        IBCCJobInfoProperties BCCJobInfoProperties { get; }

        /// <summary>
        /// Keeps the display properties as the job's settings of their type; whether they were
        /// taken (part 033's job information pane).
        /// </summary>
        bool SetSettings<T>(T settings) where T : LormeNix.DisplayProperties.DisplayPropertiesBase;
    }
}
