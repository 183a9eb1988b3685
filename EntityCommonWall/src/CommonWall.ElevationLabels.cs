using Daldaren.Shared;

namespace Daldaren.Entity
{
    public abstract partial class CommonWall
    {
        /// <summary>Sets a label up for the wall's elevation in the part of the view given (the
        /// wall's components label their members in its main elevation and its bottom plate view);
        /// each kind of wall places its labels its own way.</summary>
        public abstract bool InitElevationLabel(ILabel lbl, SubViewType subType);
    }
}
