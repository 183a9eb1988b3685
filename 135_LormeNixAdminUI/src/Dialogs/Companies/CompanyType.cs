/*
 * Represents one selectable type for a company profile, for use with a checkbox-style binding. The
 * starting state is read from the profile's type collection. Toggling IsSelected edits that same
 * collection directly, so every change shows up on the shared profile.
 */
using LormeNix.Administration.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Foundation.Utilities;
using System;

namespace LormeNix.Admin.UI.Dialogs.Companies
{
    public class CompanyType : ObservableObject
    {
        private readonly CompanyProfile _company;
        private readonly ApplicationSelectionListItem _type;

        private bool _isSelected;

        public CompanyType(CompanyProfile company, ApplicationSelectionListItem type)
        {
            if (company == null)
            {
                throw new ArgumentNullException("company");
            }
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            _company = company;
            _type = type;
            // A type the profile already lists starts out selected.
            _isSelected = _company.Types.Contains(type);
        }

        public string Name => _type.Value;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // The profile's collection changes only when Set returns true, which keeps it in
                // step with the flag.
                if (Set(ref _isSelected, value, "IsSelected"))
                {
                    if (_isSelected)
                    {
                        _company.Types.Add(_type);
                    }
                    else
                    {
                        // The result of Remove is discarded, so clearing a type that isn't listed
                        // raises no error.
                        _ = _company.Types.Remove(_type);
                    }
                }
            }
        }
    }
}
