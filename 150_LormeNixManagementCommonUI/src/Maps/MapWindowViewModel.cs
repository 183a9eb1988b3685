/*
 * View model that builds and owns its own MapWindow and holds the query packet, selected keys and
 * context level that the window binds to. The event aggregator arrives through the Unity injection
 * method after construction, and navigation does nothing until then. Navigating publishes an
 * OpenEntityEvent for the chosen key, and disposing cleans up the window's map.
 */
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.Events;
using LormeNix.Foundation.Utilities;
using Prism.Commands;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Input;
using Unity;

namespace LormeNix.Management.Common.UI.Maps;

public class MapWindowViewModel : ObservableObject, IDisposable
{
	private readonly MapWindow _view;

	private readonly ICommand _navigateCommand;

	private IEventAggregator _events;

	private QueryPacket _queryPacket;

	private IEnumerable<EntityKey> _selectedItems;

	private BusinessObjectMetadata _contextLevel;

    public ICommand NavigateCommand => _navigateCommand;

    public QueryPacket MapEntities
	{
		get
		{
			return _queryPacket;
		}
		set
		{
			Set(ref _queryPacket, value, "MapEntities");
		}
	}

	public IEnumerable<EntityKey> SelectedItems
	{
		get
		{
			return _selectedItems;
		}
		set
		{
			Set(ref _selectedItems, value, "SelectedItems");
		}
	}

	public BusinessObjectMetadata ContextLevel
	{
		get
		{
			return _contextLevel;
		}
		set
		{
			Set(ref _contextLevel, value, "ContextLevel");
		}
	}

	public MapWindow View => _view;

	public MapWindowViewModel()
	{
		// The window is created here, so each view model has exactly one window, linked back to it
		// through DataContext.
		_view = new MapWindow();
		_view.ViewModel = this;
		_navigateCommand = new DelegateCommand<EntityKey>(NavigateToJob);
	}

	[InjectionMethod]
	public void Initialize(IEventAggregator events)
	{
		if (events == null)
		{
			throw new ArgumentNullException("events");
		}
		_events = events;
	}

	private void NavigateToJob(EntityKey entityKey)
	{
		if (_events != null && entityKey != null)
		{
			// The key's UniqueId and Id form the event's pair, and an empty Guid, null and false
			// fill the remaining arguments.
			_events.GetEvent<OpenEntityEvent>().Publish(new OpenEntityEventArgs(new KeyValuePair<Guid, long>(entityKey.UniqueId, entityKey.Id), entityKey.TypeName, Guid.Empty, null, false));
		}
	}

	public void Dispose()
	{
		Dispose(disposing: true);
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// When disposing is false, nothing is released.
	/// </summary>
	protected virtual void Dispose(bool disposing)
	{
		if (disposing)
		{
			_view.Cleanup();
		}
	}
}
