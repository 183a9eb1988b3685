/*
 * Forces the library settings to be read again during a test run by reaching private members of
 * LibraryManager through reflection. It marks every entry in the private DataCollection as not
 * loaded, calls the private FlushLibraryCaches method, and then reloads SchemeManager for the
 * organization that LibraryManager currently holds. The step always returns true.
 */
using System.Collections;
using System.Reflection;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common;
using LormeNix.DisplayProperties.Layout;
using MacroHelpers.UserTest;
using Daldaren.EntityManager;
using Daldaren.Interfaces;

namespace MacroHelpers.MacroSteps
{
    public class CleanLibrarySettingsCommand : BaseTestStepCommand
    {
        public CleanLibrarySettingsCommand(TestStep step) : base(step)
        {
        }

        protected override bool RunTest(ref IViewRouter viewRouter)
        {

            var libraryManagerType = typeof(LibraryManager);
            // LibrarySettings is a static non-public property, so it is read with a null target.
            var librarySettings = (LibraryManager.LibraryData)libraryManagerType.GetProperty("LibrarySettings", BindingFlags.NonPublic| BindingFlags.Static).GetValue(null);
            var dataCollection = (ArrayList)librarySettings.GetType().GetProperty("DataCollection", BindingFlags.NonPublic| BindingFlags.Instance).GetValue(librarySettings);
            // The field is resolved once, from the first item, and then reused for every later
            // item; an empty collection leaves it unresolved and skips straight to the flush.
            FieldInfo field = null;
            foreach (LibraryDataStorage item in dataCollection)
            {
                if (field == null)
                {
                    // The loaded flag is declared two base classes above the item's own type, so
                    // the lookup climbs BaseType twice.
                    field = item.GetType().BaseType.BaseType.GetField("loaded", BindingFlags.Instance | BindingFlags.NonPublic) ;
                }
                field.SetValue(item, false);
            }
            // Called only after every entry's loaded flag has been set to false.
            libraryManagerType.GetMethod("FlushLibraryCaches",BindingFlags.NonPublic|BindingFlags.Static).Invoke(null, new object[0]);
            // The organization is taken from LibraryManager itself, so the scheme reload uses the
            // same organization the settings belong to.
            var organization = (IOrganization) libraryManagerType.GetProperty("CurrentOrganization", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            SchemeManager.Instance.Reload(organization);
            return true;
        }
    }
}
