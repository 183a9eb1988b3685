/*
 * Backs a dialog where the user picks one property from a root business object or from the related
 * objects that MetadataParser builds from it. The constructor wraps those objects in a filtered
 * view and makes the root object current. Each later change of CurrentBusinessObject reloads
 * AvailablePropertiesList and, for two object types, drops the integration fields. OK and Cancel
 * only raise a close request with true or false, and the chosen property stays in
 * SelectedProperty.
 */
using Prism.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Common.UI.UserControls.FilterConfiguration
{
    /// <summary>
    /// View Model to aid in the selection of a MetadataBusinessProperty from a tree of  
    /// MetadataBusinessObjects.
    /// </summary>
    public class AddFieldWindowViewModel : EmptyViewModel
    {
        /// <summary>
        /// Root object from the constructor, kept so it can be passed as the driver object when the
        /// current object has a DynamicFieldName.
        /// </summary>
        private readonly BusinessObjectMetadata _businessObjectMetadata;
        private BusinessObjectMetadata _currentBusinessObject;
        /// <summary>
        /// View over the related objects. Its Filter hides types removed by feature suppression and
        /// is in place before the first current object is set.
        /// </summary>
        private readonly ListCollectionView _businessObjectList;
        private IEnumerable<BusinessPropertyMetadata> _availablePropertiesList;
        private readonly DelegateCommand _okCommand;
        private readonly DelegateCommand _cancelCommand;
        private BusinessPropertyMetadata _selectedProperty;

        public AddFieldWindowViewModel(BusinessObjectMetadata businessObjectMetadata)
        {
            _businessObjectMetadata = businessObjectMetadata;
            _businessObjectList = new ListCollectionView(MetadataParser.GetRelatedBusinessObjects(_businessObjectMetadata));

            // Apply feature suppression to the business object types.
            _businessObjectList.Filter = new UI.FeatureSuppression.FeatureSuppressionSettingsHelper().FilterBusinessObjectTypes;

            // Assigned through the property rather than the field, so the setter runs and
            // AvailablePropertiesList is already filled when construction ends.
            CurrentBusinessObject = _businessObjectMetadata;

            // OK and Cancel differ only in the result passed to OnRequestClose. Neither has a
            // can-execute condition, so both stay enabled.
            _okCommand = new DelegateCommand(() =>
             {
                 OnRequestClose(true);
             });
            _cancelCommand = new DelegateCommand(() =>
             {
                 OnRequestClose(false);
             });
        }
        public BusinessObjectMetadata CurrentBusinessObject
        {
            get { return _currentBusinessObject; }
            set
            {
                // Null is ignored, and the list is reloaded only when Set reports a change, so
                // choosing the current object again does no work. Set has already stored the new
                // value when FilterProperties runs, and that matters because FilterProperties
                // reads CurrentBusinessObject.Id.
                if (value != null && Set(ref _currentBusinessObject, value, () => CurrentBusinessObject))
                {
                    //other we already know the this dataset so we do not need to go and fetch it.
                    BusinessObjectMetadata driverBusinessObjectMetatData = string.IsNullOrEmpty(_currentBusinessObject.DynamicFieldName) ? null : _businessObjectMetadata;
                    AvailablePropertiesList = FilterProperties(MetadataHelper.DisplayedProperties(_currentBusinessObject, driverBusinessObjectMetatData));
                }
            }
        }

        public ListCollectionView BusinessObjectList
        {
            get { return _businessObjectList; }
        }

        public IEnumerable<BusinessPropertyMetadata> AvailablePropertiesList
        {
            get { return _availablePropertiesList; }
            set { Set(ref _availablePropertiesList, value, () => AvailablePropertiesList); }
        }

        public ICommand OkCommand
        {
            get { return _okCommand; }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand; }
        }

        public BusinessPropertyMetadata SelectedProperty
        {
            get { return _selectedProperty; }
            set { Set(ref _selectedProperty, value, () => SelectedProperty); }
        }

        /// <summary>
        /// Works in place: it returns the same list it was given, minus removed entries, so no copy
        /// is made. For Structure or ProductionGroup objects it removes one property for each name
        /// in ProductionIntegrationFieldNames, and only the first match of each name.
        /// </summary>
        private List<BusinessPropertyMetadata> FilterProperties(List<BusinessPropertyMetadata> metadata)
        {
            List<BusinessPropertyMetadata> outMetadata = metadata;

            if (CurrentBusinessObject.Id == Metadata.BusinessObjectStructure || CurrentBusinessObject.Id == Metadata.BusinessObjectProductionGroup)
            {
                foreach (var fieldName in Metadata.ProductionIntegrationFieldNames)
                {
                    outMetadata.Remove(outMetadata.FirstOrDefault(x => x.FieldName == fieldName));
                }
            }

            return outMetadata;
        }
    }
}
