using Daldaren.ServiceInterfaces;

// IRoofTruss.CheckTrussEnds (part 088's auto-frame): written from its caller.
namespace Daldaren.Entity
{
    public partial class RoofTrussEntity
    {
        /// <summary>
        /// Each chord end (first and second cut, top and bottom, left and right) that is cut along a
        /// line of an entity no longer held by any parent is made square; the truss is rebuilt when
        /// one was.
        /// </summary>
        public void CheckTrussEnds()
        {
            bool changed = false;
            TrussEnd[] ends =
            {
                Ends.TCLeft, Ends.TCRight, Ends.BCLeft, Ends.BCRight,
                Ends.SecTCLeft, Ends.SecTCRight, Ends.SecBCLeft, Ends.SecBCRight
            };
            foreach (TrussEnd end in ends)
            {
                if (end == null || end.definingEntity == null || end.definingEntity.IsAbsoluteEntitySegment)
                {
                    continue;
                }
                ISelectable defining = end.definingEntity.SelectedEntity;
                if (defining == null || (defining is IEntity entity && entity.Parent == null))
                {
                    end.MakeNonValidEnd();
                    changed = true;
                }
            }
            if (changed)
            {
                ReBuildTruss();
            }
        }
    }
}
