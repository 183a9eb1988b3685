using Daldaren.Autoframe;
using Daldaren.Entity;
using Daldaren.ManagerTruss;

namespace Daldaren.EntityManager
{
    public partial class AutoFrameManager
    {
        /// <summary>
        /// Sets up a single truss's top chord planes and ends (TrussFabrication.cs's call): the first plane index, and
        /// no trusses of a run (the step set-downs that follow a run's trusses do not apply).
        /// </summary>
        private bool SetupTCPlanesAndEnds(FramingTemplateEntity entity, RoofscapeRecognizer recognizer, TrussCreationDataContainer container)
        {
            return SetupTCPlanesAndEnds(entity, recognizer, container, 0, null);
        }
    }
}
