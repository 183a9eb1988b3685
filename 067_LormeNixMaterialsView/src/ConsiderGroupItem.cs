/*
 * Represents one selectable consider-group entry: a display text plus
 * consider-group/application-category pairs that share the group's name across sibling application
 * categories. The full constructor gathers and sorts those pairs. The first pair supplies
 * ConsiderGroup and ConsiderGroupID. MaterialList lazily merges the materials of every paired
 * group, and Filter uses that set to pick matching items from a sequence.
 */
namespace LormeNix.Materials.View {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LormeNix.Materials.Common;
    using LormeNix.Materials.ModelAccess;

    public class ConsiderGroupItem {
        private readonly string _text;
        /// <summary>
        /// Sorted by application category name; an empty array is the null item.
        /// </summary>
        private Pair[] _pairs;
        /// <summary>
        /// Filled on the first read of MaterialList and never reset, so later changes to the
        /// groups' material lists are not seen.
        /// </summary>
        private HashSet<MaterialKey> _materialList;

        public string Text {
            get { return _text; }
        }
        public ConsiderGroupHandle ConsiderGroup {
            get { return _pairs.Length > 0 ? _pairs[0].ConsiderGroup : null; }
        }
        public Guid ConsiderGroupID {
            get { return _pairs.Length > 0 ? _pairs[0].ConsiderGroup.Id : Guid.Empty; }
        }

        public bool IsNull {
            get { return _pairs.Length == 0; }
        }

        public HashSet<MaterialKey> MaterialList {
            get {
                if (_materialList == null) {
                    _materialList = new HashSet<MaterialKey>(_pairs.SelectMany(p => p.ConsiderGroup.MaterialList));
                }
                return _materialList;
            }
        }

        /// <summary>
        /// Placeholder item with no pairs: IsNull is true, ConsiderGroup is null, ConsiderGroupID
        /// is Guid.Empty and Filter yields nothing.
        /// </summary>
        public ConsiderGroupItem(String text) {
            _text = text;
            _pairs = new Pair[0];
        }

        public ConsiderGroupItem(String text, ConsiderGroupHandle considerGroup, ApplicationCategoryHandle applicationCategory, ConsiderGroupCollection considerGroups, ApplicationCategoryCollection appCats, MaterialCategoryHandle matCat) {
            _text = text;
            List<Pair> pairs = new List<Pair>();
            // A group qualifies when its name matches considerGroup's, ignoring case, and its
            // application category is a direct child of applicationCategory; groups whose category
            // id is not in appCats are skipped.
            foreach (ConsiderGroupHandle cg in considerGroups.Where(e => String.Equals(e.Name, considerGroup.Name, StringComparison.InvariantCultureIgnoreCase))) {
                ApplicationCategoryHandle ac = appCats.Find(cg.ApplicationCategoryID);
                if (ac != null && ac.Parent == applicationCategory.Id) {
                    pairs.Add(new Pair(cg, ac));
                }
            }
            // With no sibling match, the given pair is used on its own, so this constructor never
            // leaves _pairs empty.
            if (pairs.Count == 0) {
                pairs.Add(new Pair(considerGroup, applicationCategory));
            }
            // Example: pairs under categories "Walls" and "Floors" end up as Floors, Walls, so
            // ConsiderGroup returns the Floors group.
            pairs.Sort((x, y) => String.Compare(x.ApplicationCategory.Name, y.ApplicationCategory.Name));
            _pairs = pairs.ToArray();
        }

        public IEnumerable<T> Filter<T>(IEnumerable<T> items) where T : IMaterialContainer {
            // Results come grouped by key in set order, not in the order of items, and items is
            // enumerated again for each key.
            foreach (MaterialKey key in MaterialList) {
                var list = items.Where(i => i.Material.Key == key);
                foreach (T material in list) {
                    yield return material;
                }
            }
        }

        public override string ToString() {
            return _text;
        }

        private class Pair {
            private readonly ConsiderGroupHandle _considerGroup;
            private readonly ApplicationCategoryHandle _applicationCategory;
            public ConsiderGroupHandle ConsiderGroup {
                get { return _considerGroup; }
            }
            public ApplicationCategoryHandle ApplicationCategory {
                get { return _applicationCategory; }
            }

            public Pair(ConsiderGroupHandle considerGroup, ApplicationCategoryHandle applicationCategory) {
                _considerGroup = considerGroup;
                _applicationCategory = applicationCategory;
            }
        }
    }
}
