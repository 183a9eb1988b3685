using LormeNix.Infrastructure.Entity;

namespace LormeNix.DataManager.SharedTypes
{
    /// <summary>
    /// A task that a plug-in ("LormeNix.*.DataManager.Plugins.dll") adds to the Data Manager's
    /// database list; it runs on the database of the selected row.
    /// </summary>
    public interface IDataManagerCustomTask
    {
        void RunTask(IDataContext dataContext);
    }
}
