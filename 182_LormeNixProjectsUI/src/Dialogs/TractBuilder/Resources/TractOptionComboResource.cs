/*
 * Builds a tree of selectable option resources from a lookup keyed by parent option id, then keeps
 * check states consistent across that tree. Checking an option checks every ancestor up to the
 * root. Unchecking an option unchecks every descendant.
 */
using LormeNix.Management.Projects.EntityFramework.Models.Tract;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Projects.UI.Dialogs.TractBuilder.Resources
{
    public class TractOptionComboResource : TractOptionResourceBase<TractOptionComboResource>
    {
        private readonly TractOptionElevationModel _tractOptionElevationModel;
        private bool _isOptionSelected;

        public TractOptionComboResource(TractOptionElevationModel tractOption, TractOptionComboResource parentOption, ILookup<long?, TractOptionElevationModel> optionModels) : base(tractOption.TractOption, parentOption)
        {
            _tractOptionElevationModel = tractOption;
            // Looking up this option's own id returns its children; a missing key gives an empty
            // sequence, so leaves end the recursion.
            foreach (TractOptionElevationModel subOption in optionModels[tractOption.TractOptionId])
            {
                SubOptions.Add(new TractOptionComboResource(subOption, this, optionModels));
            }
        }

        public bool IsOptionSelected
        {
            get { return _isOptionSelected; }
            set
            {
                // The new value is stored before it is propagated. Setting true walks up through
                // ParentOption until the root's null parent is filtered out. Setting false walks
                // down through SubOptions. For example, checking a grandchild checks its child and
                // then the root, while unchecking the root clears every node below it.
                Set(ref _isOptionSelected, value);
                foreach (TractOptionComboResource option in (value ? new[] { ParentOption } : (IEnumerable<TractOptionComboResource>)SubOptions).Where(x => x != null))
                {
                    option.IsOptionSelected = value;
                }
            }
        }

        internal TractOptionElevationModel TractOptionElevationModel => _tractOptionElevationModel;
    }
}
