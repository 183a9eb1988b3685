using System;
using System.Collections;
using System.Windows.Data;
using LormeNix.Infrastructure.Entity;
using LormeNix.Foundation.Utilities;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    public class TreeGroupingCollectionGroup : ObservableObject, ICloneable
    {
        #region Constructor

        /// <summary>
        /// Instantiate a Instance for TreeGroupingCollectionGroup
        /// </summary>
        /// <param name="groupCollection"></param>
        /// <param name="groupType"></param>
        public TreeGroupingCollectionGroup(IList groupCollection, GroupType groupType)
        {
            // The view shows only groups of TreeGroupingType; because the filter reads the
            // property, a new type takes effect when the view is refreshed.
            _treeCollectionGroup = new ListCollectionView(groupCollection);
            _treeGroupingType = groupType;

            _treeCollectionGroup.Filter = obj => ((Group)obj).GroupType == TreeGroupingType;
            _groupCollection = groupCollection;
        }

        #endregion

        /// <summary>
        /// Property that holds the parent of the collection group
        /// </summary>
        public BaseEntity Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        /// <summary>
        /// Gettting the Tree group types
        /// </summary>
        public GroupType TreeGroupingType
        {
            get { return _treeGroupingType; }
            set { _treeGroupingType = value; }
        }

        /// <summary>
        /// Setting up the Tree View
        /// </summary>
        public ListCollectionView TreeCollectionGroup
        {
            get { return _treeCollectionGroup; }
            set
            {
                if (_treeCollectionGroup != value)
                {
                    _treeCollectionGroup = value;
                }
            }
        }

        /// <summary>
        /// Clone the collection view
        /// </summary>
        /// <returns></returns>
        public virtual object Clone()
        {
            // MemberwiseClone shares the parent and the source list; only the view is rebuilt,
            // over a deep-cloned list, so filtering the clone leaves the original untouched.
            var result = (TreeGroupingCollectionGroup) MemberwiseClone();

            // The new filter reads the clone's property, so a grouping type set on the clone
            // takes effect when the clone's view is refreshed.
            var newListCollectionView =
                new ListCollectionView(CloningHelper.DeepCloneList(_groupCollection))
                {
                    Filter = obj => ((Group) obj).GroupType == result.TreeGroupingType
                };
            result._treeCollectionGroup = newListCollectionView;
            return result;
        }

        #region Private properties

        private GroupType _treeGroupingType;
        private ListCollectionView _treeCollectionGroup;
        private IList _groupCollection;
        private BaseEntity _parent;

        #endregion

        /// <summary>
        /// Instantiate a Instance for TreeGroupingCollectionGroup over groups given as a sequence
        /// (a structure's delivery or production groups): the sequence itself where it is a list,
        /// so that the view follows it, else a list of its groups.
        /// </summary>
        public TreeGroupingCollectionGroup(IEnumerable groupCollection, GroupType groupType)
            : this(AsList(groupCollection), groupType)
        {
        }

        internal static IList AsList(IEnumerable groupCollection)
        {
            return groupCollection as IList ?? new ArrayList(System.Linq.Enumerable.ToList(System.Linq.Enumerable.Cast<object>(groupCollection)));
        }
    }
}
