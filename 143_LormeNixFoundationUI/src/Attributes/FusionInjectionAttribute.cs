using System;

namespace LormeNix.Foundation.UI.Attributes
{
    /// <summary>
    /// Provides a declarative way for the <see cref="ThemeService"/> to dynamically insert views into a view model grouping. To use,
    /// this attribute should be applied to a view model class to specify whether the view model should be inject into the view model
    /// grouping defined by the <see cref="GroupingName"/> property with a weight defined by the <see cref="Position"/> property.
    /// </summary>
    /// <example>
    /// Consider the following view model which presents content for a single ribbon contextual group from the ActiproSoftware.Shell.Wpf controls:
    /// <code>
    ///     [FusionInjection("UI_RibbonContextualGroups", 100)]
    ///     [FusionInjection("UI_RibbonContextualGroups", 300)]
    ///     public class SpecificViewModelInGroup: Observable, ICorrespondenceViewModel
    ///     {
    /// 
    ///     }
    /// </code>
    /// The attribute will be detected by the <see cref="ThemeService"/> and an attempt to resolve the <see cref="ViewModelInGroup"/>
    /// view model will be made so that it can be injected into the <b>UI_RibbonContextualGroups</b> grouping. If this begins to grow
    /// large, it may be considered to create a container presenter view model that can be used to dynamically create a view model list
    /// for a given grouping. For instance:
    /// <code>
    ///     [FusionInjection("UI_RibbonContextualGroups", 200)]
    ///     [FusionInjection("UI_RibbonContextualGroups", 600)]
    ///     [FusionInjection("UI_RibbonContextualGroups", 700)]
    ///     public class RibbonContextualGroupsFusionInjector: ViewModelBase, ICorrespondenceViewModel
    ///     {
    ///         #region Constructor
    ///         public RibbonContextualGroupsFusionInjector(IUnityContainer unityContainer)
    ///         {
    ///            var groups = new List{ typeof(SpecificViewModelInGroup), typeof(SpecificViewModelInGroup2), typeof(SpecificViewModelInGroup3)};
    /// 
    ///            foreach(var contextualGroupViewModel in groups)
    ///            {
    ///             var vm = unityContainer.Resolve(contextualGroupViewModel);
    ///            }
    ///         }
    ///         #endregion
    ///     }
    /// </code>
    /// </example>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class FusionInjectionAttribute : Attribute
    {
        #region Constructor
        /// <summary>
        /// Position is a weight within the grouping, for example 100 placed ahead of 300; the same
        /// class can appear several times because AllowMultiple is true.
        /// </summary>
        public FusionInjectionAttribute(string groupingName, int position)
        {
            GroupingName = groupingName;
            Position = position;
        }

        /// <summary>
        /// A view that is alone in its grouping takes position 0.
        /// </summary>
        public FusionInjectionAttribute(string groupingName) : this(groupingName, 0)
        {
        }

        /// <summary>
        /// Uses the type's full name as the grouping name, so this and the string overload refer to
        /// the same grouping when given the same text. A null type throws before the other
        /// constructor runs.
        /// </summary>
        public FusionInjectionAttribute(Type groupingType, int position) : this(groupingType.FullName, position)
        {
        }

        public FusionInjectionAttribute(string groupingName, FusionInjectionScope scope) : this(groupingName, 0)
        {
            Scope = scope;
        }
        #endregion

        #region Public Stuff
        /// <summary>
        /// Gets/sets the name of the grouping for the current theme service.
        /// </summary>
        public string GroupingName
        {
           // Plain settable storage; nothing here checks the name for null or empty.
           get { return _groupingName; }
           set { _groupingName = value; }
        }

        /// <summary>
        /// Gets/sets the weight of the position value to be inserted into the grouping.
        /// </summary>
        /// <summary>
        /// Where the view is injected: everywhere (the default), or only where the grouping is
        /// local.
        /// </summary>
        public FusionInjectionScope Scope { get; set; }

        public int Position
        {
           // No range is enforced, so negative or equal weights are allowed and their order is up
           // to the code that reads the attribute.
           get { return _position; }
           set { _position = value; }
        }
        #endregion

        #region Private Stuff
        #region Fields
        private string _groupingName;
        private int _position;
        #endregion
        #endregion
    }}
