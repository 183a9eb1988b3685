// IBasicTruss.IsGirder (part 088 reads it on the trusses beside a gap), for the floor truss: its
// properties' type description says whether it is a girder.
namespace Daldaren.Entity
{
    internal partial class FloorTruss
    {
        public bool IsGirder
        {
            get { return Properties.Girder; }
        }
    }
}
