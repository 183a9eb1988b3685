using System;
using System.Data;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Projects.UI.Shared.PersonnelDetails
{
    /// <summary>
    /// One personnel detail of a transaction or structure (a person assigned to a role), as the
    /// personnel detail builders make it from the audit manager and the overviews list it: the
    /// role's name, the personnel with the role's skill, and the person chosen, read and written
    /// through the builder's getter and setter.
    /// </summary>
    public class PersonnelDetailWrapper : ObservableObject
    {
        /// <summary>
        /// The columns of the skill's personnel table (the personnel procedure names them so).
        /// </summary>
        public const string PersonnelIdColumnName = "PersonnelId";
        public const string PersonnelNameColumnName = "PersonnelName";

        private readonly IPersonnelGetter _getter;
        private readonly IPersonnelSetter _setter;

        public PersonnelDetailWrapper(string name, DataTable personnel, IPersonnelGetter getter, IPersonnelSetter setter, Guid facilityId, bool hasPermission)
        {
            Name = name;
            Personnel = personnel ?? throw new ArgumentNullException(nameof(personnel));
            _getter = getter ?? throw new ArgumentNullException(nameof(getter));
            _setter = setter ?? throw new ArgumentNullException(nameof(setter));
            FacilityId = facilityId;
            HasPermission = hasPermission;
        }

        /// <summary>The role's name (the skill's selection list name).</summary>
        public string Name { get; }

        /// <summary>The personnel with the role's skill.</summary>
        public DataTable Personnel { get; }

        /// <summary>The facility the role is filled for.</summary>
        public Guid FacilityId { get; }

        /// <summary>Whether the user may change the person.</summary>
        public bool HasPermission { get; }

        /// <summary>
        /// The row of the person now assigned (null where none is, or where the assigned one is not
        /// in the table); setting a row assigns its person, where the user may.
        /// </summary>
        public DataRowView SelectedPersonnel
        {
            get { return _getter.GetFromDataTable(Personnel, PersonnelIdColumnName); }
            set
            {
                if (!HasPermission || value == null)
                {
                    return;
                }

                _setter.SetPersonnel((Guid)value.Row[PersonnelIdColumnName]);
                OnPropertyChanged(nameof(SelectedPersonnel));
            }
        }
    }
}
