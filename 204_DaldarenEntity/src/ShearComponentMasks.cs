using System;

namespace Daldaren.Entity
{
    // The display switches of a wall's shear components, which no part declares: written from this
    // part's callers (the shear panel and portal components, the wall and its mask cache).

    /// <summary>The lines (display switches) of a wall's shear panels and their labels, by whether the
    /// wall bears loads and is built as a panel or in the field.</summary>
    [Flags]
    public enum ShearLineID
    {
        ShearPanel = 0x001,
        LoadBearingShearPanels_Panel = 0x002,
        NonLoadBearingShearPanels_Panel = 0x004,
        LoadBearingShearPanels_Field = 0x008,
        NonLoadBearingShearPanels_Field = 0x010,
        LoadBearingShearPanelLabels_Panel = 0x020,
        NonLoadBearingShearPanelLabels_Panel = 0x040,
        LoadBearingShearPanelLabels_Field = 0x080,
        NonLoadBearingShearPanelLabels_Field = 0x100
    }

    /// <summary>The family of the shear components of a wall that holds standalone ones.</summary>
    [Flags]
    public enum FreestandingShearComponentFamilyMask
    {
        None = 0x0,
        FreestandingShear = 0x1,
        shearComponent = 0x2
    }

    /// <summary>The lines of standalone shear components: the component itself, and a wall with or
    /// without a portal.</summary>
    [Flags]
    public enum FreestandingShearComponentLineIDMask
    {
        None = 0x0,
        Freestanding = 0x1,
        portal = 0x2,
        noPortal = 0x4
    }
}
