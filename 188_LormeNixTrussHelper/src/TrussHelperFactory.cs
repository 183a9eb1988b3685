using System.Linq;
using LormeNix.Foundation.PluginsAPI;
using LormeNix.Settings;
using LormeNix.TrussBase;

namespace LormeNix.TrussHelper;

/// <summary />
public static class TrussHelperFactory
{
    private static ITrussHelper _integratedTrussHelper = null;
    private static ITrussHelper _nonIntegratedTrussHelper = null;

    /// <summary>
    /// Creates a truss helper based on the Fabricators setting
    /// </summary>
    /// <returns></returns>
    public static ITrussHelper CreateTrussHelper()
    {
        // The choice follows the application-wide integration setting, not any particular truss.
        return CreateTrussHelper(ApplicationSettings.ApplicationSupportsTrussIntegration);
    }

    /// <summary>
    /// Creates a truss helper based on the truss object
    /// </summary>
    /// <param name="truss">The underlying truss to test</param>
    /// <returns></returns>
    public static ITrussHelper CreateTrussHelper(ITruss truss)
    {
        // A truss that implements INonIntegratedDesignSupport gets the non-integrated helper;
        // every other truss gets the integrated one.
        return CreateTrussHelper(!(truss is INonIntegratedDesignSupport));
    }

    private static bool initialized = false;
    private static object lockObject = new object();

    /// <summary>
    /// Creates a truss helper based on whether the integrated design is used
    /// </summary>
    /// <param name="useIntegratedDesign">Whether or not the integrated design is used</param>
    /// <returns></returns>
    public static ITrussHelper CreateTrussHelper(bool useIntegratedDesign)
    {
        // Double-checked locking runs the plugin scan once per process; the second check stops a
        // thread that waited on the lock from loading again.
        if (!initialized)
        {
            lock (lockObject)
            {
                if (!initialized)
                {
                    LoadTrussHelpers();
                    initialized = true;
                }
            }
        }

        // Either helper can be null when no matching plugin assembly was found, so callers may
        // receive null.
        return useIntegratedDesign ? _integratedTrussHelper : _nonIntegratedTrussHelper;
    }

    /// <summary>
    /// Load our truss helpers
    /// </summary>
    private static void LoadTrussHelpers()
    {
        var plugins = PluginsManager.GetPluginsFromAssembly<ITrussHelper>("LormeNix.TrussHelper.*.dll");
        // FirstOrDefault keeps only the first match when several plugins qualify, and gives null
        // when none do.
        _nonIntegratedTrussHelper = plugins.Where(t => t is INonIntegratedDesignSupport).FirstOrDefault();
        _integratedTrussHelper = plugins.Where(t => !(t is INonIntegratedDesignSupport)).FirstOrDefault();
    }
}
