/*
 * Manages a group of selection lists in which a structure item selected in one list is hidden from
 * the others, while the reserved "do not import" and "create new" entries stay in every list.
 * AddNewListItem pushes structure items onto a master stack. CreateNewSelectionList copies that
 * stack into an Elevation that starts on "create new". Each Elevation raises SelectionChanged with
 * its old and new item. The manager keeps the set of taken structure items and has every list
 * rebuild its visible items from that set. ElevationItem equality compares id, name and structure
 * id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using LormeNix.Foundation.UI.Controls;
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Common.UI.Events;

namespace LormeNix.Projects.UI.Dialogs
{
    public class ElevationSelectionListManager : IDisposable
    {
        // A stack of items that are available the combobox lists if the item has not been assigned
        // The stack is the mster list for the lists in the elevation list.
        private readonly Stack<ElevationItem> _masterItemsList = new Stack<ElevationItem>();

        // A collection of items that are currently selected
        private readonly List<ElevationItem> _selectedItems = new List<ElevationItem>();

        // List of selection lists
        private readonly List<Elevation> _elevations = new List<Elevation>();
        /// <summary>
        /// The reserved entries use the top two ulong ids, matching Elevation.DoNotImportId and
        /// CreateNewId. IsSingleSelect is false for them, so they never enter _selectedItems.
        /// </summary>
        private readonly ElevationItem _doNotImport = new ElevationItem(ulong.MaxValue, Elevation.DoNotImport);
        private readonly ElevationItem _createNew = new ElevationItem(ulong.MaxValue - 1, Elevation.CreateNew);

        // indicates if the lists have been initialized
        private bool _initialized = false;

        private bool _isDisposed = false;

        #region Construction
        public ElevationSelectionListManager()
        { }

        ~ElevationSelectionListManager()
        {
            Dispose(false);
        }
        #endregion
        #region Methods

        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Handles the disposing of the objects contained in this class.
        /// </summary>
        /// <param name="disposing">Releasing all resources</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    Cleanup();
                }
            }
            // The flag is set on the finalizer path too, so a later Dispose() call will not run
            // Cleanup.
            _isDisposed = true;
        }

        /// <summary>
        /// Unhooks every list and clears all state, so the next AddNewListItem starts over with the
        /// two reserved entries. Elevation objects already handed out keep their item arrays.
        /// </summary>
        public void Cleanup()
        {
            if (_initialized)
            {
                foreach (Elevation item in _elevations)
                {
                    item.SelectionChanged -= HandleSelectionChanged;
                }

                _elevations.Clear();
                _selectedItems.Clear();
                _masterItemsList.Clear();
                _initialized = false;
            }
        }

        public void AddNewListItem(string name, Guid structureId)
        {
            // Initialize pushes the reserved entries first, so they sit at the bottom of the
            // stack.
            Initialize();
            _masterItemsList.Push(new ElevationItem(name, structureId));
        }

        public Elevation CreateNewSelectionList()
        {
            // Stack.ToArray returns items newest first: after adding A then B, the list shows B,
            // A, create new, do not import. The array is a copy taken now, so items added later
            // are absent from this list.
            Elevation elevation = new Elevation(_masterItemsList.ToArray());
            elevation.SelectedItem = _createNew;

            // Subscribing after the initial selection keeps that assignment from reaching the
            // manager.
            elevation.SelectionChanged += new EventHandler<ElevationSelectionEventArgs>(HandleSelectionChanged);

            _elevations.Add(elevation);

            return elevation;
        }

        public void SetAllToDoNotImport()
        {
            foreach (Elevation item in _elevations)
            {
                // Matches by name against the list's visible items, and do not import is never
                // hidden. Each change frees the structure item the list held before for the other
                // lists.
                item.TryItemSelection(_doNotImport.Name);
            }
        }

        #endregion
        #region Implementation

        private void Initialize()
        {
            if (!_initialized)
            {
                _initialized = true;
                _masterItemsList.Push(_doNotImport);
                _masterItemsList.Push(_createNew);
            }
        }

        private void HandleSelectionChanged(object sender, ElevationSelectionEventArgs args)
        {
            if (sender is Elevation)
            {
                bool listChanged = false;
                // Remove returns false when the previous choice was a reserved entry, since those
                // are never stored.
                listChanged = _selectedItems.Remove(args.Removed);

                if (args.Added?.IsSingleSelect ?? false)
                {
                    // the new item is not DoNotImport or CreateNew, so add it and update the lists
                    _selectedItems.Add(args.Added);
                    listChanged = true;
                }

                // Example: list 1 picks A, so every other list drops A. When list 1 then picks B,
                // A reappears in the other lists and B disappears from them.
                if (listChanged)
                {
                    foreach (Elevation elevation in _elevations)
                    {
                        elevation.UpdateItemsList(_selectedItems.ToArray());
                    }
                }
            }
        }
        #endregion
    }

    public class Elevation : ObservableObject
    {
        public event EventHandler<ElevationSelectionEventArgs> SelectionChanged;
        public static readonly string DoNotImport = ProjectManagement.Resources.Resource.ImportTractGroups_ImportOptionDoNotImport;
        public static readonly string CreateNew = ProjectManagement.Resources.Resource.ImportTractGroups_ImportOptionCreateNewStructure;

        public const ulong DoNotImportId = UInt64.MaxValue;
        public const ulong CreateNewId = UInt64.MaxValue - 1;

        /// <summary>
        /// _allItems is the fixed copy from the manager; _items is the filtered view exposed
        /// through Items.
        /// </summary>
        private readonly ElevationItem[] _allItems;
        private ElevationItem[] _items;
        private ElevationItem _selectedItem;

        public Elevation(ElevationItem[] allItems)
        {
            _allItems = allItems;
            _items = allItems;
        }

        public ElevationItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Uses the value-equality operator, so assigning an equal item raises nothing.
                if(_selectedItem != value)
                {
                    // The args capture the old item before it is overwritten. The manager is
                    // notified before the Items binding refresh.
                    ElevationSelectionEventArgs args = new ElevationSelectionEventArgs(_selectedItem, value);
                    _selectedItem = value;
                    SelectionChanged?.Invoke(this, args);
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }

        public ElevationItem[] Items { get => _items; }

        public void UpdateItemsList(ElevationItem[] selectedItems)
        {
            List<ElevationItem> elevationItems = new List<ElevationItem>();

            for(int i = 0; i < _allItems.Length; i++)
            {
                // An item taken by another list is dropped, but this list's own selection is kept
                // so it still appears here. Contains relies on ElevationItem equality.
                if(!selectedItems.Contains(_allItems[i]) ||
                    _selectedItem == _allItems[i])
                {
                    elevationItems.Add(_allItems[i]);
                }
            }

            _items = elevationItems.ToArray();
            OnPropertyChanged(nameof(Items));
        }

        public bool TryItemSelection(string itemName)
        {
            if (!string.IsNullOrWhiteSpace(itemName))
            {
                // Searches only visible items, so an item held by another list cannot be selected.
                // The first item with that name wins, and blank or unmatched names return false.
                for (int i = 0; i < _items.Length; i++)
                {
                    if (_items[i].Name == itemName)
                    {
                        SelectedItem = _items[i];
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public class ElevationItem : IEquatable<ElevationItem>
    {
        private static ulong _nextId;
        private readonly ulong _id;
        private readonly string _name;
        private readonly Guid _structureId;

        public ElevationItem()
        {
            // Ids come from a shared static counter starting at 1, so structure items stay
            // distinct even with equal names and structure ids.
            _id = ++_nextId;
        }

        public ElevationItem(string name, Guid structureId) :
            this()
        {
            _name = name;
            _structureId = structureId;
        }

        /// <summary>
        /// This constructor does not advance the counter; the manager uses it for the reserved ids.
        /// </summary>
        public ElevationItem(ulong id, string name)
        {
            _id = id;
            _name = name;
            _structureId = Guid.Empty;
        }

        public ulong Id => _id;
        public string Name => _name;
        public Guid StructureId => _structureId;

        /// <summary>
        /// False only for the two reserved ids, which any number of lists may select.
        /// </summary>
        public bool IsSingleSelect { get => _id != UInt64.MaxValue && _id != UInt64.MaxValue - 1; }

        public bool Equals(ElevationItem item)
        {
            if (item is null)
            {
                return false;
            }
            return _id == item._id &&
                _name == item._name &&
                _structureId == item._structureId;
        }

        public override bool Equals(Object obj)
        {
            if (obj is null)
            {
                return false;
            }

            ElevationItem item = obj as ElevationItem;
            if (item is null)
            {
                return false;
            }
            return _id == item._id &&
                _name == item._name &&
                _structureId == item._structureId;
        }

        public static bool operator ==(ElevationItem a, ElevationItem b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }

            if (a is null || b is null)
            {
                return false;
            }

            return a._id == b._id &&
                a._name == b._name &&
                a._structureId == b._structureId;
        }

        public static bool operator !=(ElevationItem a, ElevationItem b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal items get equal hashes.
        /// </summary>
        public override int GetHashCode() => Tuple.Create(_id, _name, _structureId).GetHashCode();
    }
}
