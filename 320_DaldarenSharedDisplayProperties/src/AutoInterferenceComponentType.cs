namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The kinds of wood wall parts an auto interference rule names: a component (an opening, a
    /// beam pocket, common or critical studs, a junction of each kind, ...), a member of one (an
    /// opening's jack or king, a common stud member, a bottom plate, ...), or an external fixture
    /// of one of the ten fixture groups. Undefined is a part no rule names; Default an external
    /// entity of no group. Written from part 204's callers (its auto interference and its
    /// external interference members).
    /// </summary>
    public enum AutoInterferenceComponentType
    {
        Undefined,
        Default,
        Opening,
        OpeningJack,
        OpeningKing,
        Header,
        BeamPocket,
        BeamPocketJack,
        BeamPocketKing,
        PortalFrame,
        PitchBreak,
        EndStud,
        CriticalStud,
        CommonStud,
        CommonStudMember,
        BottomPlate,
        StripBracingVerticalEndStud,
        Gangbox,
        Usp,
        FlatStudLadder,
        GenericJunction,
        InteriorTeeJunction,
        SwitchedInteriorTeeJunction,
        ExteriorTeeJunction,
        InteriorRake,
        InteriorRakeTrueFraming,
        ExteriorRakeEndGable,
        DrywallJackPocket,
        DrywallCornerJunction,
        CorrugatedCornerJunction,
        ClosetCorner,
        FixtureInterferenceA,
        FixtureInterferenceB,
        FixtureInterferenceC,
        FixtureInterferenceD,
        FixtureInterferenceE,
        FixtureInterferenceF,
        FixtureInterferenceG,
        FixtureInterferenceH,
        FixtureInterferenceI,
        FixtureInterferenceJ
    }
}
