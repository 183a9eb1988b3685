/*
 * Copies formatting from one source design item onto a set of target items, the format painter. A
 * static constructor builds a table of PropertyOverride entries that map a source property onto
 * one or more property paths. The paths are resolved once through a PropertyDescriptorCache. For
 * each target, ApplyProperties either runs a matching override or copies the same property
 * descriptor directly when the target has it. ApplyProperty does the actual value transfer for
 * both routes. Enabled or disabled categories and disabled properties are kept as string keys in
 * two hash sets on the shared ReportDesignerSettings instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel.Helpers
{
    public static class FormatPainterManager
    {
        /// <summary>
        /// One mapping from a property of a source type onto a list of descriptor chains that are
        /// resolved against the common base type of the source and target types.
        /// </summary>
        private class PropertyOverride
        {
            private readonly Type _baseType;
            private readonly Type _sourceType;
            private readonly Type _targetType;
            private readonly PropertyDescriptor _originalProperty;

            /// <summary>
            /// Each array is a resolved chain such as Style → BorderStyle → Default. Only paths
            /// whose segments were all found are stored.
            /// </summary>
            private List<PropertyDescriptor[]> _overrideProperties;

            private PropertyOverride(Type sourceType, Type targetType, PropertyDescriptor originalProperty)
            {
                _sourceType = sourceType;
                _targetType = targetType;
                _originalProperty = originalProperty;
                _overrideProperties = new List<PropertyDescriptor[]>();

                // The common base type is the starting type for resolving every override path. The
                // return value is ignored, so if no common type is found _baseType stays null.
                TryGetCommonBaseType(_sourceType, _targetType, out _baseType);
            }

            internal Type SourceType
            {
                get
                {
                    return _sourceType;
                }
            }

            internal Type TargetType
            {
                get
                {
                    return _targetType;
                }
            }

            internal PropertyDescriptor OriginalProperty
            {
                get
                {
                    return _originalProperty;
                }
            }

            /// <summary>
            /// The original property is looked up on propertySource, which can differ from
            /// sourceType (the border overrides look it up on DesignStyle). A failed lookup leaves
            /// OriginalProperty null.
            /// </summary>
            internal static PropertyOverride Create(PropertyDescriptorCache cache, Type sourceType, Type targetType, Type propertySource, string propertyName)
            {
                PropertyDescriptor propertyDescriptor;
                cache.TryGetProperty(propertySource, propertyName, out propertyDescriptor);

                return new PropertyOverride(sourceType, targetType, propertyDescriptor);
            }

            /// <summary>
            /// Resolves a path segment by segment. It starts at the common base type, and each
            /// found descriptor's PropertyType becomes the type searched for the next segment. For
            /// example, {"Style","BorderColor","Default"} yields three descriptors. If any segment
            /// is missing, the method returns without storing anything, so a bad path is dropped
            /// silently.
            /// </summary>
            internal void AddOverrideProperty(PropertyDescriptorCache cache, string[] propertyPath)
            {
                var trace = new List<PropertyDescriptor>();

                Type baseType = _baseType;

                int finalPath = propertyPath.Length - 1;

                for (int i = 0; i <= finalPath; i++)
                {
                    PropertyDescriptor propertyDescriptor;

                    if (cache.TryGetProperty(baseType, propertyPath[i], out propertyDescriptor))
                    {
                        trace.Add(propertyDescriptor);

                        // The last segment's type is never needed, because no further lookup
                        // follows it.
                        if (i != finalPath)
                        {
                            baseType = propertyDescriptor.PropertyType;
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                _overrideProperties.Add(trace.ToArray());
            }

            /// <summary>
            /// Walks every stored chain on the source and the target in parallel. Intermediate
            /// descriptors step both holders down to the next ObservableItem. The final descriptor
            /// is handed to the outer ApplyProperty. A failure in one chain ends only that chain,
            /// and the remaining chains still run.
            /// </summary>
            internal void Apply(LayoutDesignItem sourceItem, VisualDesignItem targetItem, IDocumentChangeContext context)
            {
                foreach (var propertyChain in _overrideProperties)
                {
                    ObservableItem sourceHolder = sourceItem;
                    ObservableItem targetHolder = targetItem;

                    int finalProperty = propertyChain.Length - 1;

                    for (int i = 0; i <= finalProperty; i++)
                    {
                        PropertyDescriptor property = propertyChain[i];

                        // The chain is abandoned when the descriptor's declaring type does not fit
                        // either current holder. This keeps GetValue from being called on an
                        // object of the wrong type.
                        if (!property.ComponentType.IsAssignableFrom(sourceHolder.GetType()) || !property.ComponentType.IsAssignableFrom(targetHolder.GetType()))
                        {
                            break;
                        }

                        if (i != finalProperty)
                        {
                            // A null value, or one that is not an ObservableItem, on either side
                            // stops this chain, because there is no object to descend into.
                            ObservableItem next = property.GetValue(sourceHolder) as ObservableItem;
                            if (next == null)
                            {
                                break;
                            }

                            ObservableItem nextTarget = property.GetValue(targetHolder) as ObservableItem;
                            if (nextTarget == null)
                            {
                                break;
                            }

                            sourceHolder = next;
                            targetHolder = nextTarget;
                        }
                        else
                        {
                            ApplyProperty(property, sourceHolder, targetHolder, context);
                        }
                    }
                }
            }

            /// <summary>
            /// Tries firstType, then secondType, then walks firstType's BaseType chain. For two
            /// class types the walk reaches object at the latest, and object is assignable from any
            /// class. The result is false only when the BaseType chain ends first.
            /// </summary>
            private bool TryGetCommonBaseType(Type firstType, Type secondType, out Type baseType)
            {
                if (firstType.IsAssignableFrom(secondType))
                {
                    baseType = firstType;
                    return true;
                }

                if (secondType.IsAssignableFrom(firstType))
                {
                    baseType = secondType;
                    return true;
                }

                if (firstType.BaseType != null)
                {
                    return TryGetCommonBaseType(firstType.BaseType, secondType, out baseType);
                }

                baseType = null;
                return false;
            }
        }

        /// <summary>
        /// Lazy per-type lookup of property descriptors by name. A type's properties are read from
        /// TypeDescriptor on the first request and reused for every later request for that type.
        /// </summary>
        internal class PropertyDescriptorCache
        {
            private Dictionary<Type, Dictionary<string, PropertyDescriptor>> _cache;

            internal PropertyDescriptorCache()
            {
                _cache = new Dictionary<Type, Dictionary<string, PropertyDescriptor>>();
            }

            internal bool TryGetProperty(Type itemType, string propertyName, out PropertyDescriptor property)
            {
                Dictionary<string, PropertyDescriptor> typeCache;
                if (!_cache.TryGetValue(itemType, out typeCache))
                {
                    // A type is scanned only on a cache miss, so repeated lookups on the same type
                    // cost one dictionary hit each.
                    typeCache = CreateTypePropertyCache(itemType);
                    _cache.Add(itemType, typeCache);
                }

                return typeCache.TryGetValue(propertyName, out property);
            }

            internal void Clear()
            {
                _cache.Clear();
            }

            private static Dictionary<string, PropertyDescriptor> CreateTypePropertyCache(Type itemType)
            {
                var typeCache = new Dictionary<string, PropertyDescriptor>();

                PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(itemType);

                foreach (PropertyDescriptor property in properties)
                {
                    // Dictionary.Add throws if a name appears twice in the collection.
                    typeCache.Add(property.Name, property);
                }

                return typeCache;
            }
        }

        /// <summary>
        /// Category override keys are "+name" for enabled and "-name" for disabled. Property keys
        /// are "category.name" and are stored only when the property is disabled.
        /// </summary>
        private const string _enabledCategoryKeyFormat = "+{0}";
        private const string _disabledCategoryKeyFormat = "-{0}";
        private static List<PropertyOverride> _propertyOverrides;
        private const string _disabledPropertyKeyFormat = "{0}.{1}";

        static FormatPainterManager()
        {
            // The cache is local, so descriptors resolved here are not kept once the table is
            // built.
            var overrideCache = new PropertyDescriptorCache();
            _propertyOverrides = new List<PropertyOverride>();

            // Line to box: each line property maps onto the target style's default border setting.
            // The path is resolved against the common base type of DesignLine and
            // LayoutDesignItem.
            AddPropertyOverride(
                overrideCache,
                typeof(DesignLine),
                typeof(LayoutDesignItem),
                "LineStyle",
                new string[][]
                    {
                        new[] {"Style", "BorderStyle", "Default"}
                    });

            AddPropertyOverride(
                overrideCache,
                typeof(DesignLine),
                typeof(LayoutDesignItem),
                "LineColour",
                new string[][]
                    {
                        new[] {"Style", "BorderColor", "Default"},
                    });

            AddPropertyOverride(
                overrideCache,
                typeof(DesignLine),
                typeof(LayoutDesignItem),
                "LineWidth",
                new string[][]
                    {
                        new[] {"Style", "BorderWidth", "Default"},
                    });

            // Box to line: the DesignStyle BorderStyle property is carried as the three default
            // border settings, because a line has no per-side borders.
            AddPropertyOverride(
                overrideCache,
                typeof(LayoutDesignItem),
                typeof(DesignLine),
                typeof(DesignStyle),
                "BorderStyle",
                new string[][]
                    {
                        new[] {"Style", "BorderStyle", "Default"},
                        new[] {"Style", "BorderColor", "Default"},
                        new[] {"Style", "BorderWidth", "Default"}
                    });

            // Box to box: BorderStyle copies all 15 paths, which are the default plus the four
            // sides for each of style, colour and width. Order matters across the table, because
            // ApplyPropertyOverride takes the first candidate whose original property matches.
            AddPropertyOverride(
                overrideCache,
                typeof(LayoutDesignItem),
                typeof(LayoutDesignItem),
                typeof(DesignStyle),
                "BorderStyle",
                new string[][]
                    {
                        new[] {"Style", "BorderStyle", "Default"},
                        new[] {"Style", "BorderStyle", "Left"},
                        new[] {"Style", "BorderStyle", "Top"},
                        new[] {"Style", "BorderStyle", "Right"},
                        new[] {"Style", "BorderStyle", "Bottom"},
                        
                        new[] {"Style", "BorderColor", "Default"},
                        new[] {"Style", "BorderColor", "Left"},
                        new[] {"Style", "BorderColor", "Top"},
                        new[] {"Style", "BorderColor", "Right"},
                        new[] {"Style", "BorderColor", "Bottom"},
                        
                        new[] {"Style", "BorderWidth", "Default"},
                        new[] {"Style", "BorderWidth", "Left"},
                        new[] {"Style", "BorderWidth", "Top"},
                        new[] {"Style", "BorderWidth", "Right"},
                        new[] {"Style", "BorderWidth", "Bottom"},
                    });
        }

        /// <summary>
        /// Lazily creates the set on the settings singleton, so callers never see null and every
        /// change goes straight into ReportDesignerSettings.Instance.
        /// </summary>
        private static HashSet<string> FormatPainterCategoryOverrides
        {
            get
            {
                if (ReportDesignerSettings.Instance.FormatPainterCategoryOverrides == null)
                {
                    ReportDesignerSettings.Instance.FormatPainterCategoryOverrides = new HashSet<string>();
                }

                return ReportDesignerSettings.Instance.FormatPainterCategoryOverrides;
            }
        }

        private static HashSet<string> DisabledFormatPainterProperties
        {
            get
            {
                if (ReportDesignerSettings.Instance.DisabledFormatPainterProperties == null)
                {
                    ReportDesignerSettings.Instance.DisabledFormatPainterProperties = new HashSet<string>();
                }

                return ReportDesignerSettings.Instance.DisabledFormatPainterProperties;
            }
        }

        /// <summary>
        /// Targets are handled one at a time, and the source item itself is skipped if it appears
        /// among them. For each source property, a matching override wins. Only when none matches
        /// is the value copied directly, and only if the target exposes the same descriptor.
        /// Properties the target lacks are skipped without error.
        /// </summary>
        public static void ApplyProperties(LayoutDesignItem sourceItem, List<DesignProperty> properties, List<VisualDesignItem> targetItems, IDocumentChangeContext context)
        {
            foreach (VisualDesignItem targetItem in targetItems)
            {
                if (sourceItem != targetItem)
                {
                    // Built per target, because each item's format-painter property list can
                    // differ.
                    var propertyTargets = IndexTargetProperties(targetItem);
                    List<PropertyOverride> overrideCandidates = GetPropertyOverrideCandidates(sourceItem, targetItem);

                    foreach (DesignProperty property in properties)
                    {
                        DesignProperty targetProperty;

                        if (!ApplyPropertyOverride(sourceItem, targetItem, property, overrideCandidates, context) && propertyTargets.TryGetValue(property.Property, out targetProperty))
                        {
                            ApplyProperty(property.Property, property.Reference, targetProperty.Reference, context);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shorthand for the case where the original property is looked up on the source type
        /// itself.
        /// </summary>
        private static void AddPropertyOverride(PropertyDescriptorCache cache, Type sourceType, Type targetType, string propertyName, string[][] propertyOverridePaths)
        {
            AddPropertyOverride(cache, sourceType, targetType, sourceType, propertyName, propertyOverridePaths);
        }

        private static void AddPropertyOverride(PropertyDescriptorCache cache, Type sourceType, Type targetType, Type propertySourceType, string propertyName, string[][] propertyOverridePaths)
        {
            var propertyOverride = PropertyOverride.Create(cache, sourceType, targetType, propertySourceType, propertyName);

            foreach (string[] propertyPath in propertyOverridePaths)
            {
                propertyOverride.AddOverrideProperty(cache, propertyPath);
            }

            _propertyOverrides.Add(propertyOverride);
        }

        private static Dictionary<PropertyDescriptor, DesignProperty> IndexTargetProperties(VisualDesignItem targetItem)
        {
            return CollectionHelper.IndexBy(targetItem.GetFormatPainterProperties(), GetPropertyDescriptor);
        }

        private static PropertyDescriptor GetPropertyDescriptor(DesignProperty property)
        {
            return property.Property;
        }

        /// <summary>
        /// Keeps the overrides whose declared source and target types accept the runtime types of
        /// this pair, in registration order.
        /// </summary>
        private static List<PropertyOverride> GetPropertyOverrideCandidates(LayoutDesignItem sourceItem, VisualDesignItem targetItem)
        {
            var overrideCandidates = new List<PropertyOverride>();

            foreach (PropertyOverride propertyOverride in _propertyOverrides)
            {
                if (propertyOverride.SourceType.IsAssignableFrom(sourceItem.GetType()) && propertyOverride.TargetType.IsAssignableFrom(targetItem.GetType()))
                {
                    overrideCandidates.Add(propertyOverride);
                }
            }

            return overrideCandidates;
        }

        /// <summary>
        /// Returns true after the first override whose original property is the same descriptor
        /// instance. That tells the caller to skip the direct copy, even if the target also has
        /// that property.
        /// </summary>
        private static bool ApplyPropertyOverride(LayoutDesignItem sourceItem, VisualDesignItem targetItem, DesignProperty property, List<PropertyOverride> overrideCandidates, IDocumentChangeContext context)
        {
            foreach (PropertyOverride propertyOverride in overrideCandidates)
            {
                if (propertyOverride.OriginalProperty == property.Property)
                {
                    propertyOverride.Apply(sourceItem, targetItem, context);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Two types are copied into the target's existing object rather than by replacing it:
        /// DesignExpression copies its Expression text and DesignRSize copies its Original value.
        /// If either side's object is null, nothing changes. Every other type is assigned through
        /// the descriptor. In each branch the change context is told about the target before the
        /// value is written.
        /// </summary>
        private static void ApplyProperty(PropertyDescriptor property, ObservableItem source, ObservableItem target, IDocumentChangeContext context)
        {
            if (property.PropertyType == typeof(DesignExpression))
            {
                var sourceExpression = property.GetValue(source) as DesignExpression;
                if (sourceExpression != null)
                {
                    var targetExpression = property.GetValue(target) as DesignExpression;
                    if (targetExpression != null)
                    {
                        context.AddChangeSource(targetExpression);
                        targetExpression.Expression = sourceExpression.Expression;
                    }
                }
            }
            else if (property.PropertyType == typeof(DesignRSize))
            {
                var sourceSize = property.GetValue(source) as DesignRSize;
                if (sourceSize != null)
                {
                    var targetSize = property.GetValue(target) as DesignRSize;
                    if (targetSize != null)
                    {
                        context.AddChangeSource(targetSize);
                        targetSize.Original = sourceSize.Original;
                    }
                }
            }
            else
            {
                context.AddPropertyChangeSource(target, property.Name);

                property.SetValue(target, property.GetValue(source));
            }
        }

        /// <summary>
        /// Three-valued lookup: true if "+category" is present, false if "-category" is present,
        /// and null if neither is. The enabled key is checked first.
        /// </summary>
        public static bool? GetCategoryEnabledState(string category)
        {
            string enableCategoryKey = string.Format(_enabledCategoryKeyFormat, category);
            if (FormatPainterCategoryOverrides.Contains(enableCategoryKey))
            {
                return true;
            }

            string disableCategoryKey = string.Format(_disabledCategoryKeyFormat, category);
            if (FormatPainterCategoryOverrides.Contains(disableCategoryKey))
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// Removes both keys before adding at most one. For example, (“Border”, false) leaves only
        /// "-Border", and null clears the override entirely.
        /// </summary>
        public static void SetCategoryEnabledState(string category, bool? enabledState)
        {
            string enabledCategoryKey = string.Format(_enabledCategoryKeyFormat, category);
            string disabledCategoryKey = string.Format(_disabledCategoryKeyFormat, category);

            FormatPainterCategoryOverrides.Remove(enabledCategoryKey);
            FormatPainterCategoryOverrides.Remove(disabledCategoryKey);

            if (enabledState != null)
            {
                if (enabledState.Value)
                {
                    FormatPainterCategoryOverrides.Add(enabledCategoryKey);
                }
                else
                {
                    FormatPainterCategoryOverrides.Add(disabledCategoryKey);
                }
            }
        }

        /// <summary>
        /// Properties count as enabled unless their key is in the disabled set, so an unknown
        /// property is enabled.
        /// </summary>
        public static bool IsPropertyEnabled(string category, string name)
        {
            var propertyKey = BuildPropertyKey(category, name);
            return !DisabledFormatPainterProperties.Contains(propertyKey);
        }

        public static void SetPropertyEnabledState(string category, string name, bool enabledState)
        {
            var propertyKey = BuildPropertyKey(category, name);

            if (enabledState)
            {
                DisabledFormatPainterProperties.Remove(propertyKey);
            }
            else
            {
                DisabledFormatPainterProperties.Add(propertyKey);
            }
        }

        private static string BuildPropertyKey(string category, string name)
        {
            return string.Format(_disabledPropertyKeyFormat, category, name);
        }
    }
}
