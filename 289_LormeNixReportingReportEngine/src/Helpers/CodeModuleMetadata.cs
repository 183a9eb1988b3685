/*
 * Scans an assembly's exported classes for public static methods the expression editor can show,
 * and picks up at most one localizer function from a method marked as the resource localizer.
 * Qualifying classes are split into favourites, which carry ShowInExpressionEditorAttribute, and
 * the rest. Each becomes a CodeClassMetadata only after the whole scan, so a localizer found in
 * any class is passed to all of them. CreateReportSpecificMetadata derives a copy that shares the
 * class lists and localizer and adds classes looked up by short name.
 */
using LormeNix.Reporting.ReportEngine.Attributes;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace LormeNix.Reporting.ReportEngine.Helpers
{
    public class CodeModuleMetadata
    {
        /// <summary>
        /// Every module built by the internal constructor shares this one static dictionary as its
        /// NamedClassInstances, so anything added to it through that property would show up in all
        /// of them.
        /// </summary>
        private static Dictionary<string, CodeClassMetadata> _emptyNamedInstances = new Dictionary<string, CodeClassMetadata>();

        private Assembly _module;
        private IList<CodeClassMetadata> _staticClasses;
        private IList<CodeClassMetadata> _favouriteStaticClasses;
        private Dictionary<string, CodeClassMetadata> _classInstances;
        private Func<string, string> _localizer;

        public Assembly Module { get { return _module; } }
        internal Func<string, string> LocalizationFunction { get { return _localizer; } }

        /// <summary>
        /// Methods that are visible at design time should have the attributes
        /// </summary>
        public IList<CodeClassMetadata> StaticClasses { get { return _staticClasses; } }
        public IList<CodeClassMetadata> FavouriteStaticClasses { get { return _favouriteStaticClasses; } }

        public IDictionary<string, CodeClassMetadata> NamedClassInstances { get { return _classInstances; } }

        /// <summary>
        /// A null associatedCriTypes means no filtering. When a set is given, only favourite
        /// classes whose simple Name is in the set are kept, and every non-favourite class is left
        /// out.
        /// </summary>
        internal CodeModuleMetadata(Assembly module, HashSet<string> associatedCriTypes)
        {
            _module = module;
            _classInstances = _emptyNamedInstances;

            var classes = _module.GetExportedTypes();
            var validClasses = new List<Type>(classes.Length);
            var favClasses = new List<Type>(classes.Length);

            foreach (var classType in classes)
            {
                // Does it have a relevant entry point?
                if (classType.IsClass)
                {
                    // DeclaredOnly skips static methods inherited from base classes.
                    var methods = classType.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);
                    if (methods.Length > 0)
                    {
                        bool anyMethods = false;
                        foreach (var method in methods)
                        {
                            Func<string, string> localizeFn;
                            // Runs on every method, hidden ones included. A second localizer
                            // anywhere in the assembly throws InvalidOperationException naming the
                            // assembly file, and TryFindLocalizerMethod itself throws on a marked
                            // method with the wrong signature.
                            if (TryFindLocalizerMethod(method, out localizeFn))
                            {
                                if (_localizer == null)
                                {
                                    _localizer = localizeFn;
                                }
                                else
                                {
                                    throw new InvalidOperationException(string.Format(EngineResourceHelper.GetResourceString("RDLEngine_CodeModuleMetadata_MultipleLocalizersFound"), Path.GetFileName(_module.Location)));
                                }
                            }
                            // IsSpecialName filters out property and event accessors and operator
                            // methods; a class qualifies as soon as one remaining method has
                            // neither hiding attribute.
                            if (!method.IsSpecialName && !ReflectionHelper.HasAttribute<HideInExpressionEditorAttribute>(method) &&
                                !ReflectionHelper.HasAttribute<DynamicParameterInfoAttribute>(method))
                            {
                                anyMethods = true;
                            }
                        }

                        if (anyMethods)
                        {
                            if (classType.GetCustomAttributes(typeof(ShowInExpressionEditorAttribute), false).Length > 0)
                            {
                                // Example: with the set {"Finance"}, a favourite class Finance is
                                // kept, a favourite class Tax is dropped, and any class without
                                // the attribute is dropped.
                                if (associatedCriTypes == null || associatedCriTypes.Contains(classType.Name))
                                {
                                    favClasses.Add(classType);
                                }
                            }
                            else if (associatedCriTypes == null)
                            {
                                validClasses.Add(classType);
                            }
                        }
                    }
                }
            }

            var validDesignClasses = new CodeClassMetadata[validClasses.Count];
            var validFavDesignClasses = new CodeClassMetadata[favClasses.Count];

            for (int i = 0; i < validClasses.Count; i++)
            {
                validDesignClasses[i] = new CodeClassMetadata(_localizer, validClasses[i]);
            }
            for (int i = 0; i < favClasses.Count; i++)
            {
                validFavDesignClasses[i] = new CodeClassMetadata(_localizer, favClasses[i]);
            }

            _staticClasses = validDesignClasses;
            _favouriteStaticClasses = validFavDesignClasses;
        }

        /// <summary>
        /// The copy shares the source's class arrays and localizer by reference, and its named
        /// instances replace the source's rather than add to them.
        /// </summary>
        private CodeModuleMetadata(CodeModuleMetadata source, Dictionary<string, CodeClassMetadata> namedInstances)
        {
            _module = source._module;
            _staticClasses = source._staticClasses;
            _favouriteStaticClasses = source._favouriteStaticClasses;
            _localizer = source._localizer;
            _classInstances = namedInstances;
        }

        /// <summary>
        /// Searching for static methods which make functions decorated as localizers
        /// </summary>
        public static bool TryFindLocalizerMethod(MethodInfo methodInfo, out Func<string, string> localizer)
        {
            localizer = null;

            // Returns false for null, non-public, non-static or unmarked methods; a marked public
            // static method must have the signature string(string), or an
            // InvalidOperationException is thrown.
            if (methodInfo != null && methodInfo.IsStatic && methodInfo.IsPublic &&
                methodInfo.GetCustomAttributes(typeof(ReportingResourceLocalizerAttribute), false).Length > 0)
            {
                ParameterInfo[] argDescriptions = methodInfo.GetParameters();
                if (methodInfo.ReturnType == typeof(string) && argDescriptions.Length == 1 && argDescriptions[0].ParameterType == typeof(string))
                {
                    // No target object is bound because the method is static.
                    localizer = (Func<string, string>)Delegate.CreateDelegate(typeof(Func<string, string>), methodInfo);
                    return true;
                }
                else
                {
                    var type = methodInfo.DeclaringType;
                    throw new InvalidOperationException(string.Format(EngineResourceHelper.GetResourceString("RDLEngine_CodeModuleMetadata_InvalidLocalizerSignature"),
                        type.Name, methodInfo.Name, Path.GetFileName(type.Assembly.Location)));
                }
            }

            return false;
        }

        /// <summary>
        /// Using a mapping of short class names to fully qualified names, create a new instance of the metadata and include
        /// the reference to these class names so that their methods are easier to locate without the fully qualified name.
        /// </summary>
        public CodeModuleMetadata CreateReportSpecificMetadata(Dictionary<string, string> classes)
        {
            var namedClassInstances = new Dictionary<string, CodeClassMetadata>();

            foreach (var classNamePair in classes)
            {
                // Each value is a full type name and each key the short name to register it under.
                // Names the assembly can't resolve return null here and are skipped without error.
                var type = _module.GetType(classNamePair.Value, false);
                if (type != null)
                {
                    namedClassInstances.Add(classNamePair.Key, new CodeClassMetadata(_localizer, type));
                }
            }

            if (namedClassInstances.Count > 0)
            {
                return new CodeModuleMetadata(this, namedClassInstances);
            }

            // When nothing resolved, the same instance is returned rather than a copy.
            return this;
        }

        public string LocalizeModuleText(string resourceKey)
        {
            // Without a localizer the key itself is returned as the text.
            if (_localizer == null)
            {
                return resourceKey;
            }
            return _localizer(resourceKey);
        }

        public override string ToString()
        {
            return _module.FullName;
        }
    }
}
