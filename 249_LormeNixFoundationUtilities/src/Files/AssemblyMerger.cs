/*
 * Copies the top-level DLLs of a source folder into a target folder, keeping whichever copy has
 * the higher assembly version, and then rewrites the binding redirects in an app config that sits
 * in the target folder. The injected file service supplies each DLL's name, version, token and
 * culture. The signed ones are merged with the redirect entries already in the config, sorted by
 * name and written back as one assemblyBinding block. Every argument is checked against the
 * service before any copying starts.
 */
using LormeNix.Foundation.Utilities.Exceptions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace LormeNix.Foundation.Utilities.Files
{
    public sealed class AssemblyMerger
    {
        private readonly IFileIOService _fileService;

        public AssemblyMerger(IFileIOService fileService)
        {
            _fileService = fileService ?? throw new ArgumentNullException(nameof(fileService));
        }

        public void MergeDllsAndBindingRedirects(string sourceFolder, string targetFolder, string targetAppConfig)
        {
            if (string.IsNullOrWhiteSpace(sourceFolder))
            {
                throw new ArgumentNullOrEmptyException(nameof(sourceFolder));
            }
            if (string.IsNullOrWhiteSpace(targetFolder))
            {
                throw new ArgumentNullOrEmptyException(nameof(targetFolder));
            }
            if (string.IsNullOrWhiteSpace(targetAppConfig))
            {
                throw new ArgumentNullOrEmptyException(nameof(targetAppConfig));
            }

            if (!_fileService.DirectoryExists(sourceFolder))
            {
                throw new ArgumentException($"Folder '{sourceFolder}' does not exist", nameof(sourceFolder));
            }
            if (!_fileService.DirectoryExists(targetFolder))
            {
                throw new ArgumentException($"Folder '{targetFolder}' does not exist", nameof(targetFolder));
            }
            // targetAppConfig is a file name relative to targetFolder, not a full path, and the
            // combined path is both read and overwritten later.
            string appConfigPath = Path.Combine(targetFolder, targetAppConfig);
            if (!_fileService.FileExists(appConfigPath))
            {
                throw new ArgumentException($"App config file '{targetAppConfig}' does not exist in folder '{targetFolder}'.", nameof(targetAppConfig));
            }

            // Only the top level of sourceFolder is scanned, since the service's GetFiles uses
            // TopDirectoryOnly, so DLLs in subfolders are ignored.
            string[] dllFiles = _fileService.GetFiles(sourceFolder, "*.dll");
            List<BindingRedirectInfo> bindingRedirects = new List<BindingRedirectInfo>();

            foreach (string sourceFilePath in dllFiles)
            {
                BindingRedirectInfo sourceAssemblyInfo = GetAssemblyInfo(sourceFilePath);
                string relativeFilePath = Path.GetFileName(sourceFilePath);
                string destFilePath = Path.Combine(targetFolder, relativeFilePath);

                // Determine which version of the file is most recent.
                // Both source and destination files could be dependencies for other directories if AssemblyMerger is called recursively.
                bool shouldCopyFile = false;
                BindingRedirectInfo versionToUse = sourceAssemblyInfo;
                if (_fileService.FileExists(destFilePath))
                {
                    BindingRedirectInfo destAssemblyInfo = GetAssemblyInfo(destFilePath);
                    if (sourceAssemblyInfo.Version > destAssemblyInfo.Version)
                    {
                        // Source DLL is newer - replace destination
                        shouldCopyFile = true;
                    }
                    else
                    {
                        // Target DLL is newer - use dest
                        versionToUse = destAssemblyInfo;
                    }
                }
                else
                {
                    // Dest DLL does not exist - copy
                    shouldCopyFile = true;
                }

                // Copy file if the source is newer than the target or if the target does not exist.
                if (shouldCopyFile)
                {
                    _fileService.CopyFile(sourceFilePath, destFilePath);
                }

                // Add assembly info to binding redirects list if it is signed
                if (!string.IsNullOrEmpty(versionToUse.PublicKeyToken))
                {
                    bindingRedirects.Add(versionToUse);
                }
            }

            // When no signed DLL was found, the config file is never opened or rewritten, so its
            // existing redirects stay as they are, even unsorted.
            if (bindingRedirects.Count > 0)
            {
                // The a: prefix in the XPath queries below resolves through the namespace manager
                // returned here.
                FileHelper.LoadAppConfig(appConfigPath, out XmlDocument xmlDoc, out XmlNode configNode, out XmlNamespaceManager nodeManager);

                var runtimeNode = configNode.SelectSingleNode("runtime", nodeManager);
                if (runtimeNode == null)
                {
                    runtimeNode = xmlDoc.CreateElement("runtime");
                    configNode.AppendChild(runtimeNode);
                }

                // Only assemblyBinding elements that are direct children of runtime are read here
                // and removed later.
                var bindingNodes = runtimeNode.SelectNodes("a:assemblyBinding", nodeManager);
                foreach (XmlNode bindingNode in bindingNodes)
                {
                    var dependentAssemblyNodes = bindingNode.SelectNodes("a:dependentAssembly", nodeManager);
                    foreach (XmlNode dependentAssemblyNode in dependentAssemblyNodes)
                    {
                        var assemblyIdentityNode = dependentAssemblyNode.SelectSingleNode("a:assemblyIdentity", nodeManager);
                        var bindingRedirectNode = dependentAssemblyNode.SelectSingleNode("a:bindingRedirect", nodeManager);
                        // An entry is carried over only if it has both an identity and a redirect,
                        // plus a name, token, culture and parsable newVersion. Entries missing any
                        // of these disappear when the old assemblyBinding elements are removed.
                        if (assemblyIdentityNode != null && bindingRedirectNode != null)
                        {
                            string assemblyName = assemblyIdentityNode.Attributes["name"]?.Value;
                            string publicKeyToken = assemblyIdentityNode.Attributes["publicKeyToken"]?.Value;
                            string culture = assemblyIdentityNode.Attributes["culture"]?.Value;
                            string newVersion = bindingRedirectNode.Attributes["newVersion"]?.Value;
                            if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(publicKeyToken) && !string.IsNullOrEmpty(culture)
                                && Version.TryParse(newVersion, out var version))
                            {
                                // Add the app.config version if the version we're mering doesn't exist.
                                // Merge assemblies keeps the most recent version.
                                bool existingVersion = bindingRedirects.FirstOrDefault(br => br.AssemblyName == assemblyName) != null;
                                // Matching uses the exact, case-sensitive assembly name only. A
                                // merged DLL therefore always wins over the config's entry for the
                                // same name, whichever version is higher, and a name listed twice
                                // in the config keeps only its first entry.
                                if (!existingVersion)
                                {
                                    bindingRedirects.Add(new BindingRedirectInfo
                                    {
                                        AssemblyName = assemblyName,
                                        PublicKeyToken = publicKeyToken,
                                        Version = version,
                                        Culture = culture,
                                    });
                                }
                            }
                        }
                    }
                }

                // Sort by alphabetical order.
                bindingRedirects = bindingRedirects.OrderBy(br => br.AssemblyName).ToList();

                // Replace binding redirects
                foreach (XmlNode node in bindingNodes)
                {
                    // Every old assemblyBinding element is removed before one fresh element is
                    // appended, which leaves runtime with a single rebuilt redirect list.
                    runtimeNode.RemoveChild(node);
                }
                var newBindingNode = xmlDoc.CreateElement("assemblyBinding", FileHelper.AssemblyBindingNamespace);
                runtimeNode.AppendChild(newBindingNode);
                foreach (BindingRedirectInfo br in bindingRedirects)
                {
                    XmlElement dependentAssembly = xmlDoc.CreateElement("dependentAssembly", FileHelper.AssemblyBindingNamespace);
                    XmlElement assemblyIdentity = xmlDoc.CreateElement("assemblyIdentity", FileHelper.AssemblyBindingNamespace);
                    assemblyIdentity.SetAttribute("name", br.AssemblyName);
                    assemblyIdentity.SetAttribute("publicKeyToken", br.PublicKeyToken);
                    assemblyIdentity.SetAttribute("culture", br.Culture);
                    dependentAssembly.AppendChild(assemblyIdentity);

                    XmlElement bindingRedirect = xmlDoc.CreateElement("bindingRedirect", FileHelper.AssemblyBindingNamespace);
                    bindingRedirect.SetAttribute("oldVersion", $"0.0.0.0-{br.Version}");
                    bindingRedirect.SetAttribute("newVersion", br.Version.ToString());
                    dependentAssembly.AppendChild(bindingRedirect);

                    newBindingNode.AppendChild(dependentAssembly);
                }

                xmlDoc.Save(appConfigPath);
            }
        }

        /// <summary>
        /// Wraps the service's out parameters in a BindingRedirectInfo, whose setters replace null
        /// results with defaults.
        /// </summary>
        private BindingRedirectInfo GetAssemblyInfo(string filePath)
        {
            _fileService.GetAssemblyInfo(filePath, out string assemblyName, out Version version, out string publicKeyToken, out string culture);
            return new BindingRedirectInfo
            {
                AssemblyName = assemblyName,
                Version = version,
                PublicKeyToken = publicKeyToken,
                Culture = culture,
            };
        }

        private sealed class BindingRedirectInfo
        {
            private string _assemblyName;
            private Version _version;
            private string _publicKeyToken;
            private string _culture;

            public BindingRedirectInfo()
            {
                AssemblyName = default;
                Version = default;
                PublicKeyToken = default;
                Culture = default;
            }

            public string AssemblyName
            {
                get => _assemblyName;
                set => _assemblyName = value ?? string.Empty;
            }
            public Version Version
            {
                get => _version;
                set => _version = value ?? new Version(0, 0, 0, 0);
            }
            public string PublicKeyToken
            {
                get => _publicKeyToken;
                set => _publicKeyToken = value ?? string.Empty;
            }
            public string Culture
            {
                get => _culture;
                // An assembly with invariant culture reports an empty CultureName, which is stored
                // here as neutral.
                set => _culture = string.IsNullOrWhiteSpace(value) ? "neutral" : value;
            }
        }
    }
}
