using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using LormeNix.Common.BusinessEntities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessEntities.Materials;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// A class to represent alternative lumber
    /// </summary>
    [Serializable]
    public sealed class AlternateLumber : Material, IAlternateLumber
    {
        #region object model
        /// <summary>
        /// Gets Material Class Type
        /// </summary>
        public override MaterialClassType MaterialClassType
        {
            get { return MaterialClassType.AlternateLumber; }
        }
        public override string XmlExtension { get { return _xmlExtension; } internal set { _xmlExtension = value; } }
        #endregion
        /// <summary>
        /// Create an empty instance
        /// </summary>
        public AlternateLumber()
        {
            // An instance built in code is marked user defined and not composite, unlike the
            // database constructor, which passes its own flags to the base.
            _isUserDefined = true;
            _isComposite = false;
        }

        /// <summary>
        /// Create an instance
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="description">description</param>
        /// <param name="materialCategory">materialCategory</param>
        public AlternateLumber(string name, string description, MaterialCategory materialCategory) : this()
        {
            _name = name;
            _description = description;
            if (materialCategory != null)
            {
                // A null category leaves the category id unset rather than throwing.
                _materialCategoriesId = materialCategory.Id;
            }
        }

        /// <summary>
        /// Create an instance for database
        /// </summary>
        /// <param name="materialsId"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        /// <param name="alias"></param>
        /// <param name="extension"></param>
        /// <param name="imagesID"></param>
        /// <param name="image"></param>
        /// <param name="materialCategoriesId"></param>
        /// <param name="isObsolete"></param>
        /// <param name="timeStamp"></param>
        public AlternateLumber(Guid materialsId, string name, string description, string alias,
           string extension, Guid? imagesID, object image, Guid materialCategoriesId, bool isObsolete, SqlBinary timeStamp)
            : base(materialsId, materialCategoriesId, name, description, alias, extension, imagesID, image, false, true, isObsolete, timeStamp)
        {
        }

        /// <summary>
        /// Generates ID for hybrid lumber.
        /// </summary>
        /// <param name="parentLumberInfo">Information about the members of the hybrid lumber (name and id).</param>
        /// <returns>Newly generated ID of hybrid lumber.</returns>
        public static Guid GenerateHybridId(IEnumerable<Tuple<Guid, string>> parentLumberInfo)
        {
            if (parentLumberInfo == null)
            {
                throw new ArgumentNullException("parentLumberInfo");
            }
            // A hybrid must have exactly two or three members, because the ID below takes one
            // 8-character section from each extra member and a fourth would run into the marker
            // position.
            int parentLumberCount = parentLumberInfo.Count();
            if (parentLumberCount < 2 || parentLumberCount > 3)
            {
                throw new ArgumentException("Cannot create hybrid lumber ID, invalid number of hybrid members.", "parentLumberInfo");
            }
            // The algorithm: Sort and then combine parent GUIDs in parts.
            const int hybridMarkerIndex = 12;
            var newHybridGuid = Guid.Empty.ToString();
            const int segmentsPerSection = 8;
            var firstItem = true;
            var startIndex = 0;

            // Members are ordered by name, so the same set of parents yields the same ID whatever
            // order they are supplied in.
            foreach (var id in parentLumberInfo.OrderBy(item => item.Item2).Select(item => item.Item1))
            {
                var idAsString = id.ToString("N", CultureInfo.InvariantCulture);
                if (firstItem)
                {
                    // The first member by name supplies the whole 32-digit "N" string; later
                    // members overwrite it in 8-character sections.
                    newHybridGuid = idAsString;
                    firstItem = false;
                    continue;
                }

                // The second member replaces characters 0 to 7 and the third replaces 8 to 15, so
                // the result mixes digits from each parent.
                var sectionToCombine = idAsString.Substring(startIndex, segmentsPerSection);
                newHybridGuid = newHybridGuid.Remove(startIndex, segmentsPerSection);
                newHybridGuid = newHybridGuid.Insert(startIndex, sectionToCombine);
                startIndex += segmentsPerSection;
            }

            // Character 12 of the 32-digit string is the first digit of the third group; it is
            // forced to '2' to mark the ID as hybrid, overwriting whatever the third member put
            // there.
            newHybridGuid = newHybridGuid.Remove(hybridMarkerIndex, 1);
            newHybridGuid = newHybridGuid.Insert(hybridMarkerIndex, "2");     // add '2' to indicate a hybrid lumber

            return new Guid(newHybridGuid);
        }

        /// <summary>
        /// Combines the name of the parents into the name of the hybrid
        /// </summary>
        /// <param name="parentNames">Names of all the parent materials</param>
        /// <returns>Newly generated name of hybrid lumber.</returns>
        internal static string DeriveName(IEnumerable<string> parentNames)
        {
            // Names are sorted before joining so the derived name matches the ordering used for
            // the ID; for example "SPF" and "DF" give "DF or SPF".
            return CompositeString(parentNames.OrderBy(name => name));
        }

        /// <summary>
        /// Recomputes all of the dependent properties of the AlternateLumber
        /// </summary>
        internal void RecomputeDependentProperties()
        {
            // The name is rebuilt from the members' original names, so this must be called again
            // after the member collection changes.
            OriginalName = DeriveName(_materialCollection.Select(mat =>mat.OriginalName));
            var metaTranslator = new AlternateLumberMetadataTranslator();
            // The metadata translator reads this object's current state, so the name must be
            // updated first.
            XmlExtension = metaTranslator.GetMetadata(this);
        }

        #region Private Area
        [Associate(true)]
        private readonly EntityCollection<ILumber> _materialCollection = new EntityCollection<ILumber>();

        /// <summary>
        /// Calculates the minimum value from the set of lumber materials using a user supplied function
        /// </summary>
        /// <param name="func">the function that takes in a lumber material and returns the desired value</param>
        /// <returns>The minimum value</returns>
        private float CompositeMin(Func<ILumber, float> func)
        {
            // An empty collection yields 0 rather than letting Min throw on an empty sequence.
            return _materialCollection.Count > 0
                       ? _materialCollection.Min(func)
                       : 0.0f;
        }


        /// <summary>
        /// Returns single string that represents all of the strings provided
        /// </summary>
        /// <param name="strings">string value list</param>
        /// <returns>The composite string</returns>
        private static string CompositeString(IEnumerable<string> strings)
        {
            // Strings are joined with " or ", since a hybrid may be any one of its members.
            return string.Join(" or ", strings);
        }


        /// <summary>
        /// Generates a composite string that represents all of the strings in the lumber collection
        /// </summary>
        /// <param name="func">the function that takes in a lumber material and returns the desired string value</param>
        /// <returns>The composite string</returns>
        private string CompositeString(Func<ILumber, string> func)
        {
            var list = new List<string>();
            foreach (var lum in _materialCollection)
            {
                var nominal = func(lum);
                // Duplicates are dropped while first-seen order is kept, so two members of grade
                // "No.2" give "No.2", not "No.2 or No.2".
                if (!list.Contains(nominal))
                {
                    list.Add(nominal);
                }
            }
            return CompositeString(list);
        }


        #endregion

        #region IAlternateLumber Members

        /// <summary>
        /// Gets Hybrid Lumber Members as enumerable
        /// </summary>
        public EntityCollection<ILumber> HybridMembers
        {
            get { return _materialCollection; }
        }

        /// <summary>
        /// Gets Material Group as enumerable
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IMaterial> MaterialCollection()
        {
            return _materialCollection.Cast<IMaterial>();
        }

        /// <summary>
        /// Gets First Material,alternative lumber is not allowed to have mat lumbers.
        /// </summary>
        /// <returns></returns>
        public IMaterial BaseMaterial()
        {
            // The first member decides the base material; with no members the hybrid is its own
            // base.
            return _materialCollection.Count > 0
                       ? _materialCollection[0].BaseMaterial()
                       : this;
        }

        /// <summary>
        /// Gets Parent Materials of Alternate Lumber
        /// </summary>
        public IList<IMaterial> ParentMaterials
        {
            // Null, not an empty list, is returned when there are no members; a new list is built
            // on each call, so changing it leaves the members untouched.
            get { return _materialCollection.Count > 0 ? new List<IMaterial>(_materialCollection.Cast<IMaterial>()) : null; }
        }

        #endregion

        #region ILumber Members

        /// <summary>
        /// Gets the width
        /// </summary>
        public float Width
        {
            get { return ManufactureWidth; }
        }

        /// <summary>
        /// Gets the depth
        /// </summary>
        public float Depth
        {
            get { return ManufactureDepth; }
        }

        /// <summary>
        /// Gets the nominal width
        /// </summary>
        public float NominalWidth
        {
            // Every dimension takes the smallest value across members, so the hybrid never claims
            // more size than its weakest member.
            get { return CompositeMin(lum => lum.NominalWidth); }
        }

        /// <summary>
        /// Gets the nominal depth
        /// </summary>
        public float NominalDepth
        {
            get { return CompositeMin(lum => lum.NominalDepth); }
        }

        /// <summary>
        /// Gets the design width
        /// </summary>
        public float DesignWidth
        {
            get { return CompositeMin(lum => lum.DesignWidth); }
        }

        /// <summary>
        /// Gets the design depth
        /// </summary>
        public float DesignDepth
        {
            get { return CompositeMin(lum => lum.DesignDepth); }
        }

        /// <summary>
        /// Gets the manufacturing width
        /// </summary>
        public float ManufactureWidth
        {
            get { return CompositeMin(lum => lum.ManufactureWidth); }
        }

        /// <summary>
        /// Gets the manufacturing depth
        /// </summary>
        public float ManufactureDepth
        {
            get { return CompositeMin(lum => lum.ManufactureDepth); }
        }

        /// <summary>
        /// Gets the density
        /// </summary>
        public float Density
        {
            get
            {
                // Density takes the largest member value, unlike the dimensions, and is 0 when
                // there are no members.
                return _materialCollection.Count > 0
                           ? _materialCollection.Max(m => m.Density)
                           : 0.0f;
            }
        }

        /// <summary>
        /// Gets the species longName
        /// </summary>
        public string SpeciesLongName
        {
            get { return CompositeString(lum => lum.SpeciesLongName); }
        }

        /// <summary>
        /// Gets the series long name
        /// </summary>
        string IHasSeries.Series
        {
            get { return SpeciesLongName; }
        }

        /// <summary>
        /// Gets the species
        /// </summary>
        public string Species
        {
            get { return CompositeString(lum => lum.Species); }
        }

        /// <summary>
        /// Gets the grade
        /// </summary>
        public string Grade
        {
            get { return CompositeString(lum => lum.Grade); }
        }

        /// <summary>
        /// Gets the size
        /// </summary>
        public string Size
        {
            // Size and design usage come from the first member only; other members' values are
            // ignored.
            get { return _materialCollection.Count > 0 ? _materialCollection[0].Size : string.Empty; }
        }

        /// <summary>
        /// Gets the condition
        /// </summary>
        public string Condition
        {
            get { return CompositeString(lum => lum.Condition); }
        }

        /// <summary>
        /// Gets the treatment
        /// </summary>
        public string Treatment
        {
            get { return CompositeString(lum => lum.Treatment); }
        }

        /// <summary>
        /// Gets the design usage
        /// </summary>
        public DesignUsage DesignUsage
        {
            get { return _materialCollection.FirstOrDefault() == null ? 0 : _materialCollection.FirstOrDefault().DesignUsage; }          
        }

        /// <summary>
        /// Gets the max length
        /// </summary>
        public float MaxLength
        {
            get { return CompositeMin(lum => lum.MaxLength); }
        }

        /// <summary>
        /// Gets whether the material can be rotated in a 90 degree angle
        /// </summary>
        public bool CanBeRotated
        {
            // Rotation is allowed only when there is at least one member and every member allows
            // it; an empty hybrid returns false.
            get { return _materialCollection.Any() && _materialCollection.All(x => x.CanBeRotated); }
        }
        #endregion
    }
}
