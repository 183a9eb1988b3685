/*
 * Builds interactive selection managers for callers that work only through the
 * IInteractiveSelectionManager interface, constructing each one from the given job portal.
 */
using System.Windows.Forms;

using Daldaren.LocalizedStrings;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Geometry;
using Daldaren.Statistics;
using Daldaren.Shared.Icons;
using Daldaren.Shared;
using Daldaren.Interfaces;

using LormeNix.DisplayProperties;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.EntityManager.Assistant.InteractiveSelection
{
	public class InteractiveSelectionFactory
	{
        /// <summary>
        /// Every call returns a fresh manager; no instance is cached or shared.
        /// </summary>
        public static IInteractiveSelectionManager NewInstance(IJobPortalEx jobPortal)
        {
            return new InteractiveSelectionManager(jobPortal);
        }
	}
}
