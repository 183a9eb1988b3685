namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// What an auto interference rule's part kinds say about the parts: whether a kind stands up
    /// in the wall (so that two clashing parts of it lie left and right of each other) or lies
    /// along it (above and below), whether two kinds can meet under one rule, and which kinds are
    /// whole components that a member of them stands for (an opening, a beam pocket). Written from
    /// its callers (part 204's auto interference and its resolver).
    /// </summary>
    public static class AutoInterferenceUtilities
    {
        /// <summary>
        /// True for the kinds that stand up in the wall: studs, jacks and kings, junctions and
        /// rakes, portal frame posts, and the openings and beam pockets, which sit side by side
        /// along the wall.
        /// </summary>
        public static bool IsVertical(AutoInterferenceComponentType componentType)
        {
            if (AutoInterferenceDefinition.IsJunction(componentType))
                return true;
            switch (componentType)
            {
                case AutoInterferenceComponentType.Opening:
                case AutoInterferenceComponentType.OpeningJack:
                case AutoInterferenceComponentType.OpeningKing:
                case AutoInterferenceComponentType.BeamPocket:
                case AutoInterferenceComponentType.BeamPocketJack:
                case AutoInterferenceComponentType.BeamPocketKing:
                case AutoInterferenceComponentType.PortalFrame:
                case AutoInterferenceComponentType.PitchBreak:
                case AutoInterferenceComponentType.EndStud:
                case AutoInterferenceComponentType.CriticalStud:
                case AutoInterferenceComponentType.CommonStud:
                case AutoInterferenceComponentType.CommonStudMember:
                case AutoInterferenceComponentType.StripBracingVerticalEndStud:
                case AutoInterferenceComponentType.FlatStudLadder:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>True for the kinds that lie along the wall: the header and the bottom plate.</summary>
        public static bool IsHorizontal(AutoInterferenceComponentType componentType)
        {
            return componentType == AutoInterferenceComponentType.Header
                || componentType == AutoInterferenceComponentType.BottomPlate;
        }

        /// <summary>
        /// Whether a rule can join the two kinds: both stand up, or both lie along the wall. A whole
        /// component (an opening, a beam pocket) and a kind of neither orientation (a fixture, a
        /// gang box, a connector, an undefined part) meet any kind.
        /// </summary>
        public static bool IsOrientationCompatible(AutoInterferenceComponentType componentA, AutoInterferenceComponentType componentB)
        {
            if (IsGenericComponent(componentA) || IsGenericComponent(componentB))
                return true;
            bool aOriented = IsVertical(componentA) || IsHorizontal(componentA);
            bool bOriented = IsVertical(componentB) || IsHorizontal(componentB);
            if (!aOriented || !bOriented)
                return true;
            return IsVertical(componentA) == IsVertical(componentB);
        }

        /// <summary>
        /// True for the whole components whose members a rule for the component covers: an
        /// opening and a beam pocket.
        /// </summary>
        public static bool IsGenericComponent(AutoInterferenceComponentType componentType)
        {
            return componentType == AutoInterferenceComponentType.Opening
                || componentType == AutoInterferenceComponentType.BeamPocket;
        }

        /// <summary>True for a beam pocket and its jacks and kings.</summary>
        public static bool IsBeamPocket(AutoInterferenceComponentType componentType)
        {
            return componentType == AutoInterferenceComponentType.BeamPocket
                || componentType == AutoInterferenceComponentType.BeamPocketJack
                || componentType == AutoInterferenceComponentType.BeamPocketKing;
        }

        /// <summary>True for an opening and its jacks and kings.</summary>
        public static bool IsOpening(AutoInterferenceComponentType componentType)
        {
            return componentType == AutoInterferenceComponentType.Opening
                || componentType == AutoInterferenceComponentType.OpeningJack
                || componentType == AutoInterferenceComponentType.OpeningKing;
        }
    }
}
