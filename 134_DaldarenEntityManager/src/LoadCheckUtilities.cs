/*
 * Decides whether a member problem carries a load distribution error, and turns a bearing load
 * into a reaction value for one load case component. The error check first looks for two specific
 * load support message types among error-severity messages, then falls back to a wall's
 * missing-support flag.
 */
using System;
using System.Linq;
using Daldaren.Entities;
using Daldaren.Engineering;
using Daldaren.ServiceInterfaces;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces.Messages;

namespace Daldaren.EntityManager
{
    internal static class LoadCheckUtilities
    {

        /// <summary>
        /// Stops at the first hit: a no-distribution message, then an extending-beyond-outline
        /// message, then a wall with missing support; non-wall problems skip the wall check.
        /// </summary>
        public static bool CheckElementForLoadDistributionError(IExposesMemberProblem memProb)
        {
            bool hasLoadBoundaryError = false;

            MessageCollection messages = memProb.GetMessages(Severity.Error);

            // Search for special message types to avoid overhead from unnecessary casting
            if (MessageUtilities.Contains(messages, MessageOrigin.LoadDistributionChecks))
            {
                MessageType msg = InternalMessageType.Create(MessageTypeID.LoadSupportCheckNoDistribution);
                hasLoadBoundaryError |= MessageUtilities.Contains(messages, msg);

                if (!hasLoadBoundaryError)
                {
                    msg = InternalMessageType.Create(MessageTypeID.LoadSupportCheckExtendingBeyondOutline);
                    hasLoadBoundaryError |= MessageUtilities.Contains(messages, msg);
                }
            }
            
            if (!hasLoadBoundaryError)
            {
                IMemberProblemWall problemWall = memProb.MemberProblem as IMemberProblemWall;

                if (problemWall != null && problemWall.HasMissingSupport)
                {
                    hasLoadBoundaryError = true;
                }
            }

            return hasLoadBoundaryError;
        }

        public static float GetReactionFromBearingLoad(IBearingLoad bearingLoad, LoadCaseComponent loadType)
        {
            // A null load, or a load of another component, contributes zero.
            if (bearingLoad == null || loadType != bearingLoad.TypeOfLoad)
            {
                return 0;
            }

            float scale = 1.0f;
            // Only upward loads are scaled, by the absolute C value of the plane direction; e.g. C
            // = -0.8 with PointLoadValue 10 gives 8, while other directions or a null plane
            // direction keep scale 1.
            if (bearingLoad.Direction == BearingLoadDirection.Up)
            {
                Vector3D bearingLoadNormal = bearingLoad.PlaneDir;
                if (bearingLoadNormal != null)
                {
                    // Use the absolute value of the Z component to handle both positive and negative loads
                    scale = System.Math.Abs(bearingLoadNormal.C);
                }
            }

            return bearingLoad.PointLoadValue * scale;
        }
        
    }
}
