using AlveRen;

namespace QualaRio.Interfaces
{
    public interface IConnectionLoad : ILoad
    {
        bool IsSetSideLoad();

        SideLoadTypeEnum SideLoadSide();

        GenericLoadType GetLoadType();

        /// <summary>
        /// This overload resolves the position against the given member length.
        /// </summary>
        double Start(double memberLength);

        double End(double memberLength);

        bool IsPositive();

        // for floor loads
        string Description();

        int Tag();

        // get trib areas, BcApi needs SideLoadSide to be able to call this
        double GetAreaTributaryFront();

        /// <summary>
        /// Front and back areas are reported per side.
        /// </summary>
        double GetAreaTributaryBack();
    }
}
