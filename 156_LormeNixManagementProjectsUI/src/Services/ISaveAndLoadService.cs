/*
 * Coordinates saving, cancelling and reloading of the entity currently open in the shell, which is
 * identified by a nullable database id and type. LoadNewEntity switches to the entity behind a
 * navigation node.
 */
namespace LormeNix.Management.Projects.UI.Services
{
    using LormeNix.Administration.BusinessEntities.TrackingPoints;
    using LormeNix.Management.Projects.EntityFramework.Models.Navigation;
    using System;
    using System.ComponentModel;

    public interface ISaveAndLoadService : INotifyPropertyChanged
    {
        event EventHandler<ReloadShellEventArgs> OnReload;

        event EventHandler OnSave;

        long? CurrentDatabaseId { get; }

        BusinessObjectType? CurrentType { get; }

        bool IsRestricted { get; }

        void CancelChanges();

        void LoadNewEntity(INavigationNode navigationNode);

        void SaveChanges();

        void Reload();
    }
}
