/*
 * Extends IWoodWallComponent with read-only child selection preferences and a SelectParent flag.
 */
using Daldaren.ServiceInterfaces;

namespace EntityWoodWall.Interfaces
{
    public interface IDetermineChildrenSelectability : Daldaren.Entity.IWoodWallComponent
    {
        SelectionPreferences ChildPreferences { get; }
        bool SelectParent { get; }
    }
}
