using Daldaren.Shared;

// The program portal's member part 020's file commands read (built in part 323 with IAppPortal;
// written from their callers; no part declares it).
namespace Daldaren.Interfaces
{
    public partial interface IAppPortal
    {
        /// <summary>
        /// The view router of the view the running command was started in (the one its job
        /// commands act on).
        /// </summary>
        IViewRouter CurrentCommandActiveViewRouter { get; }
    }
}
