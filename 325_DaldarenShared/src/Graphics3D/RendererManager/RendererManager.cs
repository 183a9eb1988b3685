using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DrawingPrimitives;

// The 3D renderers and texture designators installed with the program: found in the program's
// assemblies (the loaded ones and the renderer assemblies beside it), as part 020's 3D view
// commands and projection view read them (written from their callers; no part declares them).
namespace Daldaren.Shared.Graphics3D.RendererManager
{
    /// <summary>
    /// Lays textures on the model's groups in a 3D view (a plug-in beside the program).
    /// </summary>
    public interface ITextureDesignator
    {
        /// <summary>
        /// Gives the group the texture designated for it (if any).
        /// </summary>
        void ApplyTexture(GroupPrimitive group);

        /// <summary>
        /// Takes the designated texture off the group.
        /// </summary>
        void RemoveTexture(GroupPrimitive group);
    }

    /// <summary>
    /// The installed renderers (each a 3D view command) and texture designators.
    /// </summary>
    public static class RendererManager
    {
        /// <summary>
        /// An installed renderer: its type, the name and icon its view command shows, the view type
        /// it opens and its preferred shortcut.
        /// </summary>
        public class RendererTypeInfo
        {
            public RendererTypeInfo(Type rendererType, string displayName, string iconResourceName, ViewType rendererViewType, ShortcutPicker.ValidShortcuts preferredShortcut)
            {
                RendererType = rendererType;
                DisplayName = displayName;
                IconResourceName = iconResourceName;
                RendererViewType = rendererViewType;
                PreferredShorcut = preferredShortcut;
            }

            public Type RendererType { get; }

            public string DisplayName { get; }

            public string IconResourceName { get; }

            public ViewType RendererViewType { get; }

            public ShortcutPicker.ValidShortcuts PreferredShorcut { get; }
        }

        private static readonly object sync = new object();
        private static List<RendererTypeInfo> renderers;
        private static List<ITextureDesignator> textureDesignators;

        /// <summary>
        /// The renderers installed, in the order found (by assembly and type name).
        /// </summary>
        public static IEnumerable<RendererTypeInfo> InstalledRenderers
        {
            get
            {
                Discover();
                return renderers.ToArray();
            }
        }

        public static bool HasInstalledTextureDesignators
        {
            get
            {
                Discover();
                return textureDesignators.Count > 0;
            }
        }

        /// <summary>
        /// Has every installed designator lay its texture on the group.
        /// </summary>
        public static void ApplyDesignatedTextureResource(GroupPrimitive group)
        {
            Discover();
            if (group == null)
                return;
            foreach (ITextureDesignator designator in textureDesignators)
                designator.ApplyTexture(group);
        }

        /// <summary>
        /// Has every installed designator take its texture off the group.
        /// </summary>
        public static void RemoveDesignatedTextureResource(GroupPrimitive group)
        {
            Discover();
            if (group == null)
                return;
            foreach (ITextureDesignator designator in textureDesignators)
                designator.RemoveTexture(group);
        }

        // Looks once through the renderer assemblies (loaded or in the program's folder) for
        // public classes with a parameterless constructor that are renderers or
        // texture designators. A renderer is made once to read its name and icon, then disposed.
        private static void Discover()
        {
            lock (sync)
            {
                if (renderers != null)
                    return;
                List<RendererTypeInfo> foundRenderers = new List<RendererTypeInfo>();
                List<ITextureDesignator> foundDesignators = new List<ITextureDesignator>();
                foreach (Assembly assembly in CandidateAssemblies())
                {
                    Type[] types;
                    try
                    {
                        types = assembly.GetExportedTypes();
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                    foreach (Type type in types.OrderBy(t => t.FullName, StringComparer.Ordinal))
                    {
                        if (!type.IsClass || type.IsAbstract)
                            continue;
                        try
                        {
                            // A type whose members name a library that is not there does not load.
                            if (type.GetConstructor(Type.EmptyTypes) == null)
                                continue;
                            if (typeof(I3DRendererType).IsAssignableFrom(type))
                            {
                                using (I3DRendererType renderer = (I3DRendererType)Activator.CreateInstance(type))
                                {
                                    string name = string.IsNullOrEmpty(renderer.ViewName) ? type.Name : renderer.ViewName;
                                    foundRenderers.Add(new RendererTypeInfo(type, name, renderer.RendererTypeIconName, renderer.ViewType, ShortcutPicker.ValidShortcuts.None));
                                }
                            }
                            else if (typeof(ITextureDesignator).IsAssignableFrom(type))
                            {
                                foundDesignators.Add((ITextureDesignator)Activator.CreateInstance(type));
                            }
                        }
                        catch (Exception)
                        {
                            // A plug-in that cannot be made is not installed.
                        }
                    }
                }
                textureDesignators = foundDesignators;
                renderers = foundRenderers;
            }
        }

        /// <summary>
        /// The renderer plug-ins: the assemblies named for a renderer, loaded or beside the program.
        /// Other assemblies are not looked into (a type of one could name a library that is not there,
        /// and looking into it would fail it for its own assembly's callers too).
        /// </summary>
        private static IEnumerable<Assembly> CandidateAssemblies()
        {
            List<Assembly> assemblies = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetName().Name.IndexOf("Renderer", StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();
            HashSet<string> loaded = new HashSet<string>(assemblies.Select(a => a.GetName().Name), StringComparer.OrdinalIgnoreCase);
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                foreach (string path in Directory.GetFiles(folder, "*Renderer*.dll").OrderBy(p => p, StringComparer.OrdinalIgnoreCase))
                {
                    if (loaded.Contains(Path.GetFileNameWithoutExtension(path)))
                        continue;
                    try
                    {
                        assemblies.Add(Assembly.LoadFrom(path));
                    }
                    catch (Exception)
                    {
                        // Not an assembly the program can load.
                    }
                }
            }
            return assemblies;
        }
    }
}
