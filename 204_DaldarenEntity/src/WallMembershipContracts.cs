using Daldaren.ServiceInterfaces;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// An entity that belongs in a wall (components, plate rows, rough openings, edge sheathing):
    /// the wall that holds it, and a copy of it for the other part of a break.
    /// </summary>
    public interface IBelongInWall
    {
        IWall ParentWall { get; }

        IEntity CreateCopy();
    }

    /// <summary>
    /// A component that is shifted along its wall, and carried into another wall (the wall's
    /// break and merge distributors move it through 323's <c>IWallComponent</c>).
    /// </summary>
    public interface IShiftInWall : IFindExtents
    {
        void Shift(float distance);

        bool Shift(float distance, float wallStart, float wallEnd);

        bool CanBePartiallyMovedOutsideWall();

        void TranslatePositionIntoNewWall(float distance, bool reversed);

        IEntity CreateCopy();

        /// <summary>Whether the component may be shifted in the view.</summary>
        bool ShiftEnabled(Daldaren.Shared.ViewType viewType);
    }

    /// <summary>
    /// A wall component edited in the plan view: copied, cut, its display properties read and set.
    /// </summary>
    public interface IWallPlanViewEditComponent
    {
        LormeNix.DisplayProperties.DisplayPropertiesBase ComponentDisplayProperties { get; set; }

        IModify Copy();

        bool Cut();
    }

    /// <summary>
    /// A wall that gives a production note.
    /// </summary>
    public interface IProvideProductionNote
    {
        string GetProductionNote();
    }

    /// <summary>
    /// A component whose change makes the critical studs below it be rebuilt.
    /// </summary>
    public interface ITriggerCriticalStudUpdates
    {
        bool UpdateCSBelowMe { get; }
    }
}
