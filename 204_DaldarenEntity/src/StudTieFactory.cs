/*
 * Static factory that returns stud-tie components and members as their interfaces, forwarding each
 * argument unchanged to the matching concrete constructor.
 */
using Daldaren.Shared.DisplayProperties;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Entity
{
    public class StudTieFactory
    {
        public static IStudTieComponent NewComponent()
        {
            return new StudTieComponent();
        }

        /// <summary>
        /// isManuallyAdded defaults to false in every overload, so callers that omit it create
        /// members marked as not manually added.
        /// </summary>
        public static IStudTieMember NewMember(
            float position, StudTieProperties props, bool isManuallyAdded = false)
        {
            return new StudTieMember(position, props, isManuallyAdded);
        }

        /// <summary>
        /// Same as above, but also passes a bottom plate view center location.
        /// </summary>
        public static IStudTieMember NewMember(
            float position, StudTieProperties props, float memberBottomPlateViewCenterLoc,
            bool isManuallyAdded = false)
        {
            return new StudTieMember(position, props, memberBottomPlateViewCenterLoc, isManuallyAdded);
        }

        /// <summary>
        /// Takes the location from an IEntity rather than a float.
        /// </summary>
        public static IStudTieMember NewMember(
            float position, StudTieProperties props, IEntity locationEntity, 
            bool isManuallyAdded = false)
        {
            return new StudTieMember(position, props, locationEntity, isManuallyAdded);
        }
    }
}
