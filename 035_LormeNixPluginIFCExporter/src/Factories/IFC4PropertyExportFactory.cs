/*
 * Writes the display properties of an exported entity into IFC4 property sets on its IFC object.
 * AddIFCExportProperties finds the entity by the export ID and gets its display property object.
 * It gives that object the facility and library accessors, then looks up a favorites filter and
 * adds it before reading the property descriptors. Each browsable value is read: unit values are
 * converted to export units and other values are turned into strings. The result is wrapped as an
 * IFC measure or IfcText and stored in a set named after its category. A failed step logs an
 * Unknown error on the args and skips either the object or just that property.
 */
using LormeNix.Plugin.IFCExporter.Helper_Classes;
using LormeNix.Plugin.IFCExporter.Interfaces;
using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.IFCExporter;
using Daldaren.ServiceInterfaces.IFCExporter.Enums;
using Daldaren.Shared.DisplayProperties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Policy;
using LormeNix.DisplayProperties;
using LormeNix.DisplayProperties.Interfaces;
using LormeNix.DisplayProperties.UnitDisplayTypes;
using LormeNix.Settings;
using LormeNix.Utilities;
using Daldaren.Shared.DisplayProperties.Favorites;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc4.Kernel;
using Xbim.Ifc4.MeasureResource;
using Attribute=System.Attribute;

namespace LormeNix.Plugin.IFCExporter.Factories
{
    /// <summary>
    /// Class that contains the factory 
    /// for creating the IFC Properties
    /// </summary>
    public class IFC4PropertyExportFactory : IIFCPropertyExportFactory
    {
        #region Variables

        /// <summary>
        /// Set once by the constructor and reused by every AddIFCExportProperties call; _entities
        /// is searched by ID for each exported object.
        /// </summary>
        IEnumerable<IEntity> _entities;
        EntityManagers _entityManagers;
        /// <summary>
        /// Converts internal unit values to export units before they are wrapped as IFC measures.
        /// </summary>
        IfcUnitsExportConverterBase _unitsConverter;
        /// <summary>
        /// Keyed by the display property type name or its favorite lookup key; objects whose key is
        /// absent get no properties written.
        /// </summary>
        FavoriteFilterCollection _favoritesFilterCollection;
        ILibrarySettingsAccessor _librarySettingsAccessor;
        IFacilityAccessor _facilityAccessor;
        #endregion

        #region Constructors
        /// <summary>
        /// Takes the concrete facility accessor but stores it through the interface, which is all
        /// TrySetJobAccessors uses.
        /// </summary>
        public IFC4PropertyExportFactory(EntityManagers entityManagers, 
            IEnumerable<IEntity> entities, 
            FavoriteFilterCollection favoritesFilterCollection,
            IfcUnitsExportConverterBase unitsConverter, 
            Daldaren.SuiteHelpers.FacilityAccessor facilityAccessor,
            ILibrarySettingsAccessor librarySettingsAccessor)
        {
            _entities = entities;
            _entityManagers = entityManagers;
            _favoritesFilterCollection = favoritesFilterCollection;
            _unitsConverter = unitsConverter;
            _librarySettingsAccessor = librarySettingsAccessor;
            _facilityAccessor = facilityAccessor;
        }
        #endregion

        /// <summary>
        /// Set properties on all entities. For IFC4 this applies to all entities that are subclass of IfcObject. 
        /// </summary>
        /// <param name="obj">IfcObject</param>
        /// <param name="args">Arguments for the exporter</param>
        public void AddIFCExportProperties(IIfcObject obj, IFCExportArgs args)
        {
            // Finds the entity that matches the ID carried in args for the IFC object being
            // exported.
            var entity = _entities.FindChildEntity(args.ID, true);

            var entityPDC = _entityManagers.FrameworkInvoke.GetDisplayPropertiesForEntity(entity);

            FavoritePropertyFilter favoriteFilter;
            
            // The && short-circuits, so the favorites lookup runs only when the accessors were
            // set. If either step returns false, no properties are written for this object.
            if (TrySetJobAccessors( _facilityAccessor, _librarySettingsAccessor, entityPDC, args) && 
                TryGetFavoritesFilter(entityPDC, _favoritesFilterCollection, args, out favoriteFilter))
            {
                // The filter is added before GetProperties so that the returned descriptor
                // collection is built with it in place.
                entityPDC.Filters.Add(favoriteFilter);
                var displayPropDescriptorCollection = entityPDC.GetProperties();
                
                SetPropertiesToExport(displayPropDescriptorCollection, obj, entityPDC, args);
            }
        }

        private bool TrySetJobAccessors(IFacilityAccessor facilityAccessor, ILibrarySettingsAccessor librarySettingsAccessor, DisplayPropertiesBase displayProperties, IFCExportArgs args)
        {
            // The facility accessor is always pushed down, and the library accessor only when the
            // display properties consume one. Any exception is caught, logged under the object's
            // name and reported as false.
            var returnValue = false;

            try
            {
                displayProperties.RecursivelySetFacilityAccessor(facilityAccessor);

                if (displayProperties.IsLibrarySettingsAccessorConsumer())
                {
                    displayProperties.SetLibraryAccessorRecursively(librarySettingsAccessor);
                }

                returnValue = true;
            }
            catch
                    {
                args.AddError("", args.Name, "", "", IFCExceptionTypeEnum.Unknown);
            }

            return returnValue;
        }

        /// <summary>
        /// Method returns a display property collection filter.
        /// </summary>
        /// <param name="displayProperties">DisplayPropertiesBase object</param>
        /// <param name="favoritesFilterCollection">FavoriteFilterCollection</param>
        /// <param name="args">IFCExportArgs</param>
        /// <param name="filter">FavoritePropertyFilter output</param>
        private bool TryGetFavoritesFilter(DisplayPropertiesBase displayProperties, FavoriteFilterCollection favoritesFilterCollection, IFCExportArgs args, out FavoritePropertyFilter filter)
        {
            // The key defaults to the full type name of the display properties, and an
            // IFavoritable object supplies its FavoriteLookup instead. A missing key returns false
            // with a null filter and logs nothing; only an exception logs an error.
            bool returnValue = false;
            filter = null;

            try
            {
                var favoritesForDisplayProperties = displayProperties as IFavoritable;
                var keyValue = displayProperties.GetType().FullName;

                if (favoritesForDisplayProperties != null)
                {
                    keyValue = favoritesForDisplayProperties.FavoriteLookup;
                }

                if (favoritesFilterCollection.ContainsKey(keyValue))
                {
                    filter = favoritesFilterCollection.GetValue(keyValue);
                    returnValue = true;
                }
            }
            catch
            {
                args.AddError("", args.Name, "", "", IFCExceptionTypeEnum.Unknown);
            }

            return returnValue;
        }

        /// <summary>
        /// Set properties for the passed IFC entity using the exported PDC
        /// </summary>
        /// <param name="entityPDC">PropertyDescriptorCollection</param>
        /// <param name="obj">IfcObject</param>
        /// <param name="args">Arguments for the exporter</param>
        private void SetPropertiesToExport(PropertyDescriptorCollection entityPDC, IIfcObject obj, DisplayPropertiesBase displayProperties, IFCExportArgs args)
        {
            foreach(PropertyDescriptor p in entityPDC)
            {
                object objValue;

                // Non-browsable descriptors are skipped before their getter runs. A failed read
                // drops only this property and the loop goes on. Each written property is named by
                // its trimmed display name within its category set.
                if (p.IsBrowsable && TryGetPropertyValue(p, displayProperties, args, out objValue))
                {
                    // Properties with the same category go into one set. The category is trimmed
                    // and then only spaces are replaced; " Frame Size " gives
                    // "LormeNix_Pset_Frame_Size".
                    var psetName = "LormeNix_Pset_" + p.Category.Trim().Replace(' ', '_');
                    ((IfcObject)obj).SetPropertySingleValue(psetName, p.DisplayName.Trim(), (IfcValue)GetIFCPropertyValue(objValue));
                }
            }
        }

        /// <summary>
        /// Picks the IFC value type by testing the runtime type in order. Distance, Slope and Mass
        /// go into length, plane angle and mass measures through their own conversions. Area and
        /// Volume pass their Value, and anything else becomes IfcText.
        /// </summary>
        private IIfcValue GetIFCPropertyValue(object propertyValue)
        {
            IIfcValue returnValue;

            if(propertyValue is Distance valueDistance)
            {
                returnValue = new IfcLengthMeasure(valueDistance);
            }
            else if (propertyValue is Slope valueSlope)
            {
                returnValue = new IfcPlaneAngleMeasure(valueSlope);
            }
            else if (propertyValue is Mass valueMass)
            {
                returnValue = new IfcMassMeasure(valueMass);
            }
            else if (propertyValue is Area valueArea)
            {
                returnValue = new IfcAreaMeasure(valueArea.Value);
            }
            else if (propertyValue is Volume valueVolume)
            {
                returnValue = new IfcVolumeMeasure(valueVolume.Value);
            }
            else
            {
                // A null value, such as a property with no type converter whose value was null,
                // becomes empty text instead of failing.
                returnValue = new IfcText(propertyValue?.ToString() ?? string.Empty);
            }
            
            return returnValue;
        }

        /// <summary>
        /// Tries to retrieve the value of a DisplayPropertiesBase property, with 
        /// IfcUnits applied to the display properties unit classes.
        /// </summary>
        /// <param name="property">Open Framework DisplayPropertiesBase property descriptors</param>
        /// <param name="displayPropertiesBase">Open Framework DisplayPropertiesBase instance</param>
        /// <param name="args">IFC Export Args for the current plugin</param>
        /// <param name="outputValue">PDC property value converted for IFC Unit compatability</param>
        private bool TryGetPropertyValue(PropertyDescriptor property, DisplayPropertiesBase displayPropertiesBase, 
            IFCExportArgs args, out object outputValue)
        {
            // Every branch that finishes returns true. False comes only from an exception in the
            // getter, the unit converter or the string conversion; that exception is logged and
            // leaves outputValue null.
            outputValue = null;
            bool returnValue = false;

            try
            {
                object propValue = null;
                propValue = property.GetValue(displayPropertiesBase);

                // Distance, Slope and Mass are cast to float, while Area and Volume give their
                // Value. Each one goes through the matching converter method.
                if (propValue is Distance distance)
                {
                    outputValue = _unitsConverter.InternalToExportDistance((float)distance);
                    returnValue = true;
                }
                else if (propValue is Slope slope)
                {
                    outputValue = _unitsConverter.InternalToExportAngle((float)slope);
                    returnValue = true;
                }
                else if (propValue is Mass mass)
                {
                    outputValue = _unitsConverter.InternalToExportMass((float)mass);
                    returnValue = true;
                }

                else if (propValue is Area area)
                {
                    outputValue = _unitsConverter.InternalToExportArea(area.Value);
                    returnValue = true;
                }
                else if (propValue is Volume volume)
                {
                    outputValue = _unitsConverter.InternalToExportVolume(volume.Value);
                    returnValue = true;
                }
                else
                {
                    // Any other type, including null, is turned into a string; the result may be
                    // null and still counts as success.
                    outputValue = ConvertPropertyValueToString(property, propValue);
                    returnValue = true;
                }
            }
            catch
            {
                args.AddError("", args.Name, "", "", IFCExceptionTypeEnum.Unknown);
            }

            return returnValue;
        }
        
        /// <summary>
        /// Uses a TypeConverter named on the property's declared type, looked up with inheritance,
        /// and otherwise falls back to ToString. With no converter and a null value, the result is
        /// null.
        /// </summary>
        private string ConvertPropertyValueToString(PropertyDescriptor property, object propertyValue)
        {
            string returnValue = null;

                TypeConverter converter = null;

                //See if there is a Type converter for the Type and use that if possible
                object[] tcAttributes = property.PropertyType.GetCustomAttributes(typeof(TypeConverterAttribute), true);

                // A converter is used only when exactly one TypeConverterAttribute is found; zero
                // or several attributes mean plain ToString.
                if (tcAttributes != null && tcAttributes.Length == 1)
                {
                    // The converter is created from its type name. If Type.GetType cannot resolve
                    // that name, it returns null and CreateInstance throws, which
                    // TryGetPropertyValue catches and logs.
                    converter = Activator.CreateInstance(Type.GetType((tcAttributes[0] as TypeConverterAttribute).ConverterTypeName)) as TypeConverter;
                }

                if (converter != null)
                {
                    string value = converter.ConvertToString(propertyValue);
                    // A null result from the converter is ignored so that the ToString fallback
                    // below can still run.
                    if (value != null)
                    {
                        returnValue = value;
                    }
                }

                if (returnValue == null && propertyValue != null)
                {
                     returnValue = propertyValue.ToString();
                }

            return returnValue;
        }
    }
}
