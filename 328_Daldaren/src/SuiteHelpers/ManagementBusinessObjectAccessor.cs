/*
 * Wraps an optional management metadata API that is created once in the static constructor. The
 * field stays null if creation throws, and IsAvailable reports that. SetDataContext points the API
 * at a facility's data context and remembers that facility to skip repeated switches.
 * SelectBusinessObjectProperty lets the user pick a business object property and returns its
 * display name and XML definition. GetBusinessObjectPropertyValue reads a value for a structure
 * from such XML and wraps it with a currency or general format. Failures from the API are
 * swallowed and show up as null results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ManagementApp.Interfaces;
using LormeNix.ManagementApp.Interfaces.Metadata;
using LormeNix.Common.BusinessEntities.BusinessObject;
using Daldaren.Configuration;
using LormeNix.Infrastructure.InfrastructureAPI;
using LormeNix.Infrastructure.Common;
using LormeNix.Infrastructure.Entity;

namespace Daldaren.SuiteHelpers
{
    /// <summary>
    /// A class to access elements of the Common.BusinessEntities object structure.
    /// </summary>
    public static class ManagementBusinessObjectAccessor
    {
        /// <summary>
        /// Assigned only by the static constructor. A null value means the API could not be
        /// created.
        /// </summary>
        static IManagementMetadataAPI businessObjectProvider = null;

        /// <summary>
        /// Last facility whose context was applied. It starts as Guid.Empty, so the first non-empty
        /// id always triggers a switch.
        /// </summary>
        static Guid _facilityID;

        /// <summary>
        /// These properties each return a constant query that selects one property of one business
        /// object.
        /// </summary>
        public static string JobNumberXMLQueryParameters
        {
            get 
            {
                return @"<QueryContent><Select><Property BusinessObjectId=""f93256d8-bec9-46f9-a458-5c0e553eaadd"" BusinessPropertyId=""6e2ea637-9b51-4b48-ad1c-ca10070141bc"" DynamicId="""" DynamicDataBusinessObjectType="""" Alias="""" Selected=""True"" /></Select></QueryContent>"; 
            }
        }

        public static string JobDescriptionXMLQueryParameters
        {
            get
            {
                return @"<QueryContent><Select><Property BusinessObjectId=""f93256d8-bec9-46f9-a458-5c0e553eaadd"" BusinessPropertyId=""011AB9C4-FCCB-4aa5-A521-E41EE5C23FDC"" DynamicId="""" DynamicDataBusinessObjectType="""" Alias="""" Selected=""True"" /></Select></QueryContent>";
            }
        }

        public static string DesignFacilityXMLQueryParameters
        {
            get
            {
                return @"<QueryContent><Select><Property BusinessObjectId=""F93256D8-BEC9-46f9-A458-5C0E553EAADD"" BusinessPropertyId=""AEBD86AB-BA92-4D62-817C-AF5C6A2D1CA1"" DynamicId="""" DynamicDataBusinessObjectType="""" Alias="""" Selected=""True"" /></Select></QueryContent>";
            }
        }

        public static string ManufacturingFacilityXMLQueryParameters
        {
            get
            {
                return @"<QueryContent><Select><Property BusinessObjectId=""F93256D8-BEC9-46f9-A458-5C0E553EAADD"" BusinessPropertyId=""6F76E52D-1193-433C-9B69-783121B0AB4D"" DynamicId="""" DynamicDataBusinessObjectType="""" Alias="""" Selected=""True"" /></Select></QueryContent>";
            }
        }

        public static string JobNameXMLQueryParameters
        {
            get
            {
                return @"<QueryContent><Select><Property BusinessObjectId=""f93256d8-bec9-46f9-a458-5c0e553eaadd"" BusinessPropertyId=""562486B2-19C7-4B4D-8806-AEE29643587B"" DynamicId="""" DynamicDataBusinessObjectType="""" Alias="""" Selected=""True"" /></Select></QueryContent>";
            }
        }

        public static string TrussLibraryXMLQueryParameters
        {
            get
            {
                return @"<QueryContent><Select><Property BusinessObjectId=""f93256d8-bec9-46f9-a458-5c0e553eaadd"" BusinessPropertyId=""1CF1ED44-8159-4750-A2DD-ABABF476D171"" DynamicId="""" DynamicDataBusinessObjectType="""" Alias="""" Selected=""True"" /></Select></QueryContent>";
            }
        }

        /// <summary>
        /// FormatString can only be set inside this assembly. Otherwise it keeps the general "G"
        /// format.
        /// </summary>
        public class BusinessObjectProperty
        {
            private string formatString = "G";

            public object Value { get; set; }

            /// <summary>
            /// Gets a value that indicates which numeric string format to use when converting to string.
            /// 'C' for values that should be displayed as Currency or 'G' for other
            /// </summary>
            /// <value>The type of the string format.</value>
            public string FormatString
            {
                get { return formatString; }
                internal set { formatString = value; }
            }

            /// <summary>
            /// Converts to a string representation of the property value.
            /// </summary>
            /// <returns>
            /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
            /// </returns>
            public override string ToString()
            {
                // Example: a decimal 12.5 with "C" formats as currency in the current culture,
                // because the provider is null. Strings are not IFormattable and take the plain
                // ToString path. A null Value would fail here, but GetBusinessObjectPropertyValue
                // never stores one.
                IFormattable formattable = Value as IFormattable;
                if (formattable != null)
                    return formattable.ToString(FormatString, null);
                return Value.ToString();
            }
        }

        public static bool IsAvailable
        {
            get { return businessObjectProvider != null; }
        }

        static ManagementBusinessObjectAccessor()
        {
            businessObjectProvider = GetManagementPropertyProvider();
        }

        /// <summary>
        /// Any exception from the factory leaves the accessor unavailable for the life of the
        /// process.
        /// </summary>
        static IManagementMetadataAPI GetManagementPropertyProvider()
        {
            IManagementMetadataAPI api = null;
            try
            {
                api = ManagementAPIFactory.Create<IManagementMetadataAPI>();
            }
            catch (Exception)
            {
                // Management is not licensed.
            }
            return api;
        }

        /// <summary>
        /// Returns true only when the context actually changes. Example: calling with facility F1
        /// returns true, and calling again with F1 returns false even though F1's context is
        /// active. It also returns false when the API is missing, the id is empty, or no data
        /// context exists, and the previous context stays in use in those cases.
        /// </summary>
        public static bool SetDataContext(Guid facilityID)
        {
            if (businessObjectProvider != null)
            {
                if (facilityID != Guid.Empty && facilityID != _facilityID)
                {
                    IDataContext dataContext = DualModeSettingsAPI.GetDataContext(DualModeApplication.Structure, facilityID);
                    if (dataContext != null)
                    {
                        // The id is stored only after a context is found, so a failed lookup is
                        // tried again on the next call.
                        _facilityID = facilityID;
                        businessObjectProvider.DataContext = dataContext;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the Display name of the BusinessObject property that the user selects.
        /// </summary>
        /// <param name="facilityID">The facility whose data context is used.</param>
        /// <param name="propertyDefinitionXML">The Business Object's XML.</param>
        /// <returns>The Display Name of the selected property.</returns>
        public static string SelectBusinessObjectProperty(Guid facilityID, out string propertyDefinitionXML)
        {
            // Both outputs stay null when the API is unavailable, the user picks nothing, or the
            // call throws.
            string selectedPropertyName = null;
            propertyDefinitionXML = null;

            if (IsAvailable)
            {
                // The result is ignored. If the switch fails, the previously set context is used.
                SetDataContext(facilityID);

                try
                {
                    var boProperty = businessObjectProvider.SelectBusinessObjectProperty(LormeNix.Common.BusinessEntities.Metadata.BusinessObjectStructure);
                    if (boProperty != null)
                    {
                        selectedPropertyName = boProperty.DisplayName;
                        // The XML call takes a collection, so the single chosen property is
                        // wrapped in a list.
                        List<IBusinessObjectMetadataProperty> properties = new List<IBusinessObjectMetadataProperty>();
                        properties.Add(boProperty);
                        propertyDefinitionXML = businessObjectProvider.GetAllSelectedBusinessAttributesXML(properties, LormeNix.Common.BusinessEntities.Metadata.BusinessObjectStructure);
                    }
                }
                catch (Exception)
                {
                    // Probably the user cancelled, so just let them try again next time, or try the default values.
                }
            }

            return selectedPropertyName;
        }

        /// <summary>
        /// Get the Value of the selected BusinessObject Property
        /// </summary>
        /// <param name="structureID">THe id of the structure for with to retrieve the property.</param>
        /// <param name="businessObjectPropertyXML"></param>
        /// <returns>The property value.</returns>
        public static ManagementBusinessObjectAccessor.BusinessObjectProperty GetBusinessObjectPropertyValue(Guid structureID, Guid facilityID, string businessObjectPropertyXML)
        {
            // Stays null when the API is unavailable, the structure id is empty, the XML is null
            // or empty, no value comes back, or the call throws.
            ManagementBusinessObjectAccessor.BusinessObjectProperty propValue = null;
            if (IsAvailable)
            {
                if (structureID != Guid.Empty && !String.IsNullOrEmpty(businessObjectPropertyXML))
                {
                    SetDataContext(facilityID);

                    // Try and get all bo properties.
                    try
                    {
                        // Only the first returned value is used.
                        var boValue = businessObjectProvider.GetSelectedBusinessObjectMetadataPropertyValues(businessObjectPropertyXML, structureID,
                            LormeNix.Common.BusinessEntities.Metadata.BusinessObjectStructure).FirstOrDefault();

                        if (boValue != null)
                        {
                            // A null value becomes an empty string. A currency property gets "C"
                            // and anything else gets "G".
                            propValue = new BusinessObjectProperty() { Value = boValue.Value == null ? string.Empty : boValue.Value, FormatString = boValue.BusinessObjectMetadataProperty.BusinessPropertyMetadata.IsCurrency ? "C" : "G" };
                        }
                    }
                    catch (Exception)
                    { }
                }
            }
            return propValue;
        }
    }
}
