/*
 * Combinable tree roles; for example, Parent | CopyChild gives 5.
 */
using System;

namespace LormeNix.Projects.UI.Dialogs.MultilinkModel
{
    [Flags]
    public enum LinkTreeRole
    {
        None = 0,
        Parent = 1,
        LinkChild = 2,
        CopyChild = 4
    }
}
