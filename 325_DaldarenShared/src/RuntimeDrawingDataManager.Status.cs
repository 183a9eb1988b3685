using Daldaren.Shared.Remoting;

namespace Daldaren.Shared
{
    public static partial class RuntimeDrawingDataManager
    {
        /// <summary>
        /// Where the loading of the drawing data reports its steps while the program starts (the
        /// main program's splash); null when no one listens (part 020 clears it once its main
        /// window shows).
        /// </summary>
        public static StatusDelegate UpdateStatus;
    }
}
