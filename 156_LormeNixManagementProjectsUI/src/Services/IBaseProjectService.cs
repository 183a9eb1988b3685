/*
 * Project service base: views register asynchronously and unregister synchronously; a flag reports
 * restriction.
 */
using System;
using System.Threading.Tasks;

namespace LormeNix.Management.Projects.UI.Services
{
    public interface IBaseProjectService
    {
        Task RegisterView(Type viewType);

        void UnregisterView(Type viewType);

        bool IsRestricted { get; }
    }
}
