/*
 * Locates the CEF browser subprocess and resolves CefSharp assemblies. Every lookup walks the same
 * probe list: the registry install folder when present, then the executing assembly's folder and
 * its x64 and Cef subfolders. The factory installs the resolver before creating a browser and uses
 * GetBrowserPath to decide whether Chromium is available.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace BelvoDex.Gateways.Designer.Client.UI.WebBrowser
{
    public static class BrowserPath
    {
        public const string CefSharpVersion = "98.1.210.0";

        public static bool IsPamirChromiumBrowserInstalled()
        {
            // Installed means some probe folder contains the subprocess executable.
            return GetBrowserPath() != string.Empty;
        }

        public static string GetBrowserPath()
        {
            foreach (var probePath in GetCefSharpProbePaths())
            {
                var browserSubProcessPath =
                    Path.Combine(probePath, "CefSharp.BrowserSubprocess.exe");

                if (File.Exists(browserSubProcessPath))
                {
                    return browserSubProcessPath;
                }
            }

            return string.Empty;
        }

        public static void SetAssemblyLoaderForCef()
        {
            // Each call adds another handler. Assembly loads the runtime cannot satisfy are then
            // retried against the probe folders.
            AppDomain.CurrentDomain.AssemblyResolve += LoadCefSharpDependenciesFromInstall;
        }

        private static Assembly LoadCefSharpDependenciesFromInstall(object sender, ResolveEventArgs args)
        {
            foreach (var binFolder in GetCefSharpProbePaths())
            {
                // Only the simple name is used, so whatever version sits in a folder is loaded.
                // Returning null lets the runtime report the failure.
                var assemblyToLoad = LoadAssembly(new AssemblyName(args.Name).Name, binFolder);
                if (assemblyToLoad != null)
                {
                    return assemblyToLoad;
                }
            }

            return null;
        }

        private static List<string> GetCefSharpProbePaths()
        {
            var currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            var paths = new List<string>
            {
                currentDirectory,
                currentDirectory + "\\" + "x64",
                currentDirectory + "\\" + "Cef"
            };

            var cefSharpDirectory = GetCefSharpInstallDirectory();

            if (!string.IsNullOrEmpty(cefSharpDirectory))
            {
                // Inserted first, so an installed copy wins over files beside the application.
                paths.Insert(0, cefSharpDirectory);
            }

            return paths;

        }

        private static string GetCefSharpInstallDirectory()
        {
            var keyPath = $@"HKEY_LOCAL_MACHINE\SOFTWARE\LormeNix\LormeNixEmber_{CefSharpVersion}_64";
            // Registry.GetValue gives null when the key is missing and the empty default when the
            // value is absent; callers treat both as not installed.
            var value = (string)Registry.GetValue(keyPath, "InstallDir", string.Empty);
            return value;
        }

        private static Assembly LoadAssembly(string assemblyName, string binFolder)
        {
            // The .dll is tried before the .exe in each folder.
            var paths = new[] {
                Path.Combine(binFolder, assemblyName + ".dll"),
                Path.Combine(binFolder, assemblyName + ".exe")};


            foreach (var path in paths)
            {
                if (File.Exists(path) == false)
                {
                    continue;
                }

                return Assembly.LoadFrom(path);
            }

            return null;
        }
    }
}
