/*
 * Wraps a tract option model as a bindable tree node whose Price and IsActive summarize the
 * elevation options of whichever structures are currently selected. The constructor mirrors model
 * sub-options into child resources, and the collection-changed handler keeps the two collections
 * in step afterwards. UpdateSelectedElevations supplies the selection, recomputes both summaries
 * from the model and raises change notifications. Setting IsActive adds or removes elevation
 * options for the selected structures, then propagates upward when turning on and downward when
 * turning off.
 */
namespace LormeNix.Projects.UI.Dialogs.TractBuilder.Resources
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq;
    using LormeNix.ProjectManagement.BusinessManagers.Tract;
    using LormeNix.Management.Projects.EntityFramework.Models.Tract;

    public class TractOptionResource : TractOptionResourceBase<TractOptionResource>
    {
        private decimal? _price;
        private bool? _isActive;
        private readonly ITractService _tractService;
        /// <summary>
        /// Starts empty, so IsSelected is false and the setters touch no elevation options until
        /// UpdateSelectedElevations stores the caller's set by reference.
        /// </summary>
        private HashSet<long> _selectedStructures = new HashSet<long>();
        public TractOptionResource(ITractService tractService, TractOptionModel tractOption, TractOptionResource parentOption) : base(tractOption, parentOption)
        {
            _tractService = tractService;
            foreach (var option in tractOption.SubOptions)
            {
                SubOptions.Add(new TractOptionResource(tractService, option, this));
            }

            SubOptions.CollectionChanged += SubOptionCollectionChanged;
        }

        public TractOptionResource(ITractService tractService, TractOptionModel tractOption) : this(tractService, tractOption, null)
        {
        }


        /// <summary>
        /// Builds a node over a fresh empty model with no service.
        /// </summary>
        public TractOptionResource() : this(null, new TractOptionModel())
        {
        }

        public bool IsSelected => _selectedStructures.Any();

        public decimal? Price
        {
            get { return _price; }
            set
            {
                Set(ref _price, value);
                foreach (var elevationOption in TractOption.TractElevationOptions.Where(x => _selectedStructures.Contains(x.StructuresId)))
                {
                    // A null price leaves each matching elevation price as it was instead of
                    // clearing it.
                    elevationOption.Price = value ?? elevationOption.Price;
                }
            }
        }

        public bool? IsActive
        {
            get { return _isActive; }
            set
            {
                Set(ref _isActive, value);
                //If null we don't want to change anything.
                if (value == true)
                {
                    // Turning options ON.  Only add structures that have no elevation option yet
                    var newStructuresToSave = _selectedStructures.Where(x => !TractOption.TractElevationOptions.Any(y => y.StructuresId == x)).ToList();
                    foreach (var structureId in newStructuresToSave)
                    {
                        // New rows take the current common price, or 0 when the selected prices
                        // differ or none is set.
                        TractOption.TractElevationOptions.Add(new TractOptionElevationModel { StructuresId = structureId, TractOptionId = TractOption.DatabaseId, Price = _price ?? 0 });
                    }

                    // Activation climbs through every ancestor, each applying it to its own
                    // selection set.
                    if (ParentOption != null)
                    {
                        // Turning parent on.
                        ParentOption.IsActive = value;
                    }
                }
                else if(value == false)
                {
                    // ToList snapshots the matches so removing from the collection inside the loop
                    // does not break the enumeration; each removed row is also passed to the
                    // service.
                    foreach (var option in TractOption.TractElevationOptions.Where(x => _selectedStructures.Contains(x.StructuresId)).ToList())
                    {
                        _tractService.RemoveOptionElevationModel(option);
                        TractOption.TractElevationOptions.Remove(option);
                    }

                    // Turning sub options off.
                    foreach (var option in SubOptions)
                    {
                        // Deactivation cascades through the whole subtree.
                        option.IsActive = value;
                    }
                }
                
                // Setting the property stores the raw value, so the summaries are re-derived from
                // the changed model and notifications are raised.
                UpdateSelectedElevations(_selectedStructures);
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                DateTime createdDate = TractOption.CreatedDate;
                // A Kind of Unspecified is treated as UTC by ToLocalTime; only the local calendar
                // day is returned.
                createdDate = createdDate.ToLocalTime();
                return createdDate.Date;
            }
        }

        public TractOptionModel TractOptionModelResource => base.TractOption;
        private void SubOptionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var newItem in e.NewItems.OfType<TractOptionResource>())
                    {
                        newItem.ParentOption = this;
                        TractOption.SubOptions.Add(newItem.TractOption);
                    }


                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var oldItem in e.OldItems.OfType<TractOptionResource>())
                    {
                        oldItem.ParentOption = null;
                        TractOption.SubOptions.Remove(oldItem.TractOption);
                    }


                    break;
            }

            // Runs for every action, so after Reset, Replace or Move each child's ParentId is
            // still rewritten to this node's DatabaseId.
            foreach (var subOption in SubOptions)
            {
                subOption.ParentId = DatabaseId;
            }
        }

        internal void UpdateSelectedElevations(HashSet<long> selectedTractElevations)
        {
            _selectedStructures = selectedTractElevations;

            var options = TractOption.TractElevationOptions.Where(x => _selectedStructures.Contains(x.StructuresId));
            var elevationOptionsHashSet = new HashSet<long>(TractOption.TractElevationOptions.Select(x => x.StructuresId));
            // With selection {1,2} and elevation rows for structures 1 and 2 the result is true;
            // with a row for 1 only, structure 2 disagrees and the result is null; an empty
            // selection is null because of the Any check, whatever FirstOrDefault returns.
            var isActive = elevationOptionsHashSet.Contains(_selectedStructures.FirstOrDefault());
            _isActive = _selectedStructures.Any() && _selectedStructures.All(x => isActive == elevationOptionsHashSet.Contains(x))
                ? isActive
                : (bool?)null;

            var price = options.FirstOrDefault()?.Price;
            // Prices 5 and 5 give 5, while 5 and 7 give null; with no matching rows price is null
            // and All is true, so _price becomes null.
            _price = options.All(x => x.Price == price)  ? price : null;

            OnPropertyChanged(nameof(Price));
            OnPropertyChanged(nameof(IsActive));
            OnPropertyChanged(nameof(IsSelected));
        }
    }
}
