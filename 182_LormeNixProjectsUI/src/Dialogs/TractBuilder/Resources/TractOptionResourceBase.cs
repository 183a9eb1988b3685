/*
 * Gives tract option resources a shared base: the non-generic class lets the generic one constrain
 * T to any tract option resource. The generic class wraps a TractOptionModel and passes Name, Code
 * and ParentId edits straight through to it. It also holds a parent link and an observable
 * SubOptions collection, which derived classes fill as they build the tree.
 */
using LormeNix.Foundation.Utilities;
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using System.Collections.ObjectModel;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder.Resources
{
    /// <summary>
    /// Non-generic root, so the constraint on T can name it without needing a type argument of its
    /// own.
    /// </summary>
    public abstract class TractOptionResourceBase : ObservableObject
    {
        protected TractOptionResourceBase()
        {
        }
    }

#pragma warning disable S2436
    /// <summary>
    /// T is the concrete derived type, so ParentOption and SubOptions are typed as that subclass.
    /// </summary>
    public abstract class TractOptionResourceBase<T> : TractOptionResourceBase where T : TractOptionResourceBase
#pragma warning restore S2436
    {
        private readonly TractOptionModel _tractOption;
        private T _parentOption;
        /// <summary>
        /// Created empty and never replaced; derived constructors add children to it.
        /// </summary>
        private readonly ObservableCollection<T> _tractOptionPlanResources = new ObservableCollection<T>();

        public TractOptionResourceBase(TractOptionModel tractOption, T parentOption)
        {
            _tractOption = tractOption;
            _parentOption = parentOption;
        }

        protected TractOptionModel TractOption => _tractOption;
        protected T ParentOption
        {
            get { return _parentOption; }
            set { Set(ref _parentOption, value); }
        }

        public long DatabaseId => _tractOption.DatabaseId;

        public string Name
        {
            get { return _tractOption.Name; }
            set { _tractOption.Name = value; }
        }

        public string Code
        {
            get { return _tractOption.Code; }
            set { _tractOption.Code = value; }
        }
        public ObservableCollection<T> SubOptions => _tractOptionPlanResources;
        public long? ParentId
        {
            get => _tractOption.ParentOptionId;
            // Writing null also drops the parent reference, assigning the field directly rather
            // than through Set. A non-null id leaves the current parent object unchanged.
            set
            {
                _tractOption.ParentOptionId = value;
                if (value == null)
                    _parentOption = default;
            }
        }

        /// <summary>
        /// Yields "Name - Code", for example "Garage - G1".
        /// </summary>
        public override string ToString()
        {
            return Name + " - " + Code;
        }
    }
}
