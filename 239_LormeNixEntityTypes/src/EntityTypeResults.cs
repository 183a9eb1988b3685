using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace LormeNix.EntityTypes
{
    /// <summary>
    /// A description of the classifications of an entity type and whether a roof material is supported.
    /// </summary>
    [Serializable()]
    public class EntityTypeResults : ICloneable
    {
        #region Members

        private readonly Dictionary<EntityTypeProperty, int> _results;
        private bool _canEditEntityType;

        #endregion

        #region Internal Properties

        /// <summary>
        /// Exposes the live dictionary, so internal callers change this object directly.
        /// </summary>
        internal Dictionary<EntityTypeProperty, int> DetailedResults
        {
            get
            {
                return _results;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Required for serialization to XML.
        /// </summary>
        public EntityTypeResults()
        {
            _results = new Dictionary<EntityTypeProperty, int>();
        }
        
        public EntityTypeResults(IDictionary<EntityTypeProperty, int> results, bool canEditEntityType = false)
        {
            if (results == null)
            {
                throw new ArgumentNullException("results");
            }
            _canEditEntityType = canEditEntityType;
            // Copies the input, so later changes to the caller's dictionary do not reach this
            // object.
            _results = new Dictionary<EntityTypeProperty, int>(results);
        }

        #endregion

        #region Property Interfaces

        /// <summary>
        /// Gets all the properties and their current settings.
        /// </summary>
        public IEnumerable<KeyValuePair<EntityTypeProperty, int>> Results
        {
            get
            {
                // Returns the live dictionary typed as an enumerable; a caller that casts it back
                // can change the results.
                return _results;
            }
        }

        /// <summary>
        /// Status of whether the entity type can be edited.
        /// </summary>
        public bool CanEditEntityType
        {
            get
            {
                return _canEditEntityType;
            }
            internal set
            {
                _canEditEntityType = value;
            }
        }

        #endregion
        
        /// <summary>
        /// Determines whether the specified property type's value indicates TRUE or FALSE.
        /// Only meant for usage with boolean entity type properties. 
        /// </summary>
        /// <param name="propType">The entity type property.</param>
        /// <returns>Returns TRUE if the property is set/TRUE; otherwise returns FALSE.</returns>
        public bool IsPropertySet(EntityTypeProperty propType)
        {
            // Rejects values outside the enum before the lookup, so an undefined number throws
            // instead of reading as false.
            if (!Enum.IsDefined(typeof(EntityTypeProperty), propType))
            {
                throw new ArgumentOutOfRangeException("propType", propType, "The Entity Type Property is not valid.");
            }
            
            bool isSet = false;

            int val;
            if (GetValue(propType, out val))
            {
                // Only the value 1 counts as set; missing entries and any other number read as
                // false.
                isSet = (val == 1);
            }

            return isSet;
        }

        #region Support for Material Properties

        /// <summary>Gets or sets the roof material property.</summary>
        /// <value>TRUE if the entity type is able to have roof material; otherwise FALSE.</value>
        public void SupportsRoofMaterial(bool isSet)
        {
            SetValue(EntityTypeProperty.SupportsRoofMaterial, isSet);
        }

        /// <summary>Gets or sets the ceiling material property.</summary>
        /// <value>TRUE if the entity type is able to have ceiling material; otherwise FALSE.</value>
        public void SupportsCeilingMaterial(bool isSet)
        {
            SetValue(EntityTypeProperty.SupportsCeilingMaterial, isSet);
        }

        /// <summary>Gets or sets the floor material property.</summary>
        /// <value>TRUE if the entity type is able to have floor material; otherwise FALSE.</value>
        public void SupportsFloorMaterial(bool isSet)
        {
            SetValue(EntityTypeProperty.SupportsFloorMaterial, isSet);
        }

        #endregion

        #region Support for Connectivity Properties

        /// <summary>Gets or sets the blocking property</summary>
        /// <value>TRUE if the entity type is able to carry other entity types; otherwise FALSE.</value>
        public void CarriesOtherEntities(bool isSet)
        {
            SetValue(EntityTypeProperty.CarriesOtherEntities, isSet);
        }

        /// <summary>Gets or sets the ledger plate support property.</summary>
        /// <value>TRUE if the entity type contains a ledger plate attachment; otherwise FALSE.</value>
        public void ContainsLedgerPlate(bool isSet)
        {
            SetValue(EntityTypeProperty.ContainsLedgerPlate, isSet);
        }

        /// <summary>Gets or sets the posi strut support property.</summary>
        /// <value>TRUE if the entity type contains a posi strut attachment; otherwise FALSE.</value>
        public void ContainsPosiStrut(bool isSet)
        {
            SetValue(EntityTypeProperty.ContainsPosiStrut, isSet);
        }

        #endregion

        #region Support for Type Classification Properties

        /// <summary>Gets or sets the truss class.</summary>
        /// <value><b>true</b> if the entity type is a truss; otherwise <b>false</b>.</value>
        public void IsTruss(bool isSet)
        {
            SetValue(EntityTypeProperty.IsTruss, isSet);
        }

        /// <summary>Gets or sets the single member class.</summary>
        /// <value><b>true</b> if the entity type is a single member; otherwise <b>false</b>.</value>
        public void IsSingleMember(bool isSet)
        {
            SetValue(EntityTypeProperty.IsSingleMember, isSet);
        }

        /// <summary>Gets or sets the secondary valley string.</summary>
        /// <value><b>true</b> if the entity type is a valley; otherwise <b>false</b>.</value>
        public void IsValley(bool isSet)
        {
            SetValue(EntityTypeProperty.IsValley, isSet);
        }

        /// <summary>Gets or sets the lay-in gable class.</summary>
        /// <value><b>true</b> if the entity type is a lay-in gable; otherwise <b>false</b>.</value>
        public void IsLayinGable(bool isSet)
        {
            SetValue(EntityTypeProperty.IsLayinGable, isSet);
        }

        /// <summary>Gets or sets the fascia class.</summary>
        /// <value><b>true</b> if the entity type is a fascia; otherwise <b>false</b>.</value>
        public void IsFascia(bool isSet)
        {
            SetValue(EntityTypeProperty.IsFascia, isSet);
        }

        /// <summary>Gets or sets the blocking.</summary>
        /// <value><b>true</b> if the entity type is a blocking; otherwise <b>false</b>.</value>
        public void IsBlocking(bool isSet)
        {
            SetValue(EntityTypeProperty.IsBlocking, isSet);
        }

        /// <summary>Gets or sets the jack class.</summary>
        /// <value><b>true</b> if the entity type is a jack; otherwise <b>false</b>.</value>
        public void IsJack(bool isSet)
        {
            SetValue(EntityTypeProperty.IsJack, isSet);
        }

        /// <summary>Gets or sets the post class.</summary>
        /// <value><b>true</b> if the entity type is a post; otherwise <b>false</b>.</value>
        public void IsPost(bool isSet)
        {
            SetValue(EntityTypeProperty.IsPost, isSet);
        }

        /// <summary>Gets or sets the underpurlin class.</summary>
        /// <value><b>true</b> if the entity type is an underpurlin; otherwise <b>false</b>.</value>
        public void IsUnderpurlin(bool isSet)
        {
            SetValue(EntityTypeProperty.IsUnderpurlin, isSet);
        }

        /// <summary>Gets or sets the ribbon class.</summary>
        /// <value><b>true</b> if the entity type is a ribbon; otherwise <b>false</b>.</value>
        public void IsRibbon(bool isSet)
        {
            SetValue(EntityTypeProperty.IsRibbon, isSet);
        }

        /// <summary>Gets or sets the closure class.</summary>
        /// <value><b>true</b> if the entity type is a closure; otherwise <b>false</b>.</value>
        public void IsClosure(bool isSet)
        {
            SetValue(EntityTypeProperty.IsClosure, isSet);
        }

        /// <summary>Gets or sets the header class.</summary>
        /// <value><b>true</b> if the entity type is a header; otherwise <b>false</b>.</value>
        public void IsHeader(bool isSet)
        {
            SetValue(EntityTypeProperty.IsHeader, isSet);
        }

        /// <summary>Gets or sets the ledger class.</summary>
        /// <value><b>true</b> if the entity type is a ledger; otherwise <b>false</b>.</value>
        public void IsLedger(bool isSet)
        {
            SetValue(EntityTypeProperty.IsLedger, isSet);
        }

        /// <summary>Gets or sets the structural component class.</summary>
        /// <value><b>true</b> if the entity type is a structural component; otherwise <b>false</b>.</value>
        public void IsStructuralComponent(bool isSet)
        {
            SetValue(EntityTypeProperty.IsStructuralComponent, isSet);
        }

        /// <summary>Gets or sets the wood wall class.</summary>
        /// <value><b>true</b> if the entity type is a wood wall; otherwise <b>false</b>.</value>
        public void IsWoodWall(bool isSet)
        {
            SetValue(EntityTypeProperty.IsWoodWall, isSet);
        }

        /// <summary>Gets or sets the solid wall class.</summary>
        /// <value><b>true</b> if the entity type is a solid wall; otherwise <b>false</b>.</value>
        public void IsSolidWall(bool isSet)
        {
            SetValue(EntityTypeProperty.IsSolidWall, isSet);
        }

        /// <summary>Gets or sets the internal wall class.</summary>
        /// <value><b>true</b> if the entity type is an internal wall; otherwise <b>false</b>.</value>
        public void IsInternalWall(bool isSet)
        {
            SetValue(EntityTypeProperty.IsInternalWall, isSet);
        }

        /// <summary>Gets or sets the external wall class.</summary>
        /// <value><b>true</b> if the entity type is an external wall; otherwise <b>false</b>.</value>
        public void IsExternalWall(bool isSet)
        {
            SetValue(EntityTypeProperty.IsExternalWall, isSet);
        }

        /// <summary>Gets or sets the load bearing wall class.</summary>
        /// <value><b>true</b> if the entity type is a load bearing wall; otherwise <b>false</b>.</value>
        public void IsLoadBearingWall(bool isSet)
        {
            SetValue(EntityTypeProperty.IsLoadBearingWall, isSet);
        }

        /// <summary>Gets or sets the nonload bearing wall class.</summary>
        /// <value><b>true</b> if the entity type is a non load bearing wall; otherwise <b>false</b>.</value>
        public void IsNonLoadBearingWall(bool isSet)
        {
            SetValue(EntityTypeProperty.IsNonLoadBearingWall, isSet);
        }

        /// <summary>Gets or sets the louvered gable class.</summary>
        /// <value><b>true</b> if the entity type is a louvered gabled; otherwise <b>false</b>.</value>
        public void IsLouveredGable(bool isSet)
        {
            SetValue(EntityTypeProperty.IsLouveredGable, isSet);
        }

        /// <summary>Gets or sets the supported gable class.</summary>
        /// <value><b>true</b> if the entity type is a supported gabled; otherwise <b>false</b>.</value>
        public void IsSupportedGable(bool isSet)
        {
            SetValue(EntityTypeProperty.IsSupportedGable, isSet);
        }

        /// <summary>Gets or sets the Structural gable class.</summary>
        /// <value><b>true</b> if the entity type is a structural gable; otherwise <b>false</b>.</value>
        public void IsStructuralGable(bool isSet)
        {
            SetValue(EntityTypeProperty.IsStructuralGable, isSet);
        }

        /// <summary>Gets or sets the Internal gable class.</summary>
        /// <value><b>true</b> if the entity type is an internal gable; otherwise <b>false</b>.</value>
        public void IsInternalGable(bool isSet)
        {
            SetValue(EntityTypeProperty.IsInternalGable, isSet);
        }

        /// <summary>Gets or sets the Parapet attachment class.</summary>
        /// <value><b>true</b> if the entity type is a parapet attachment; otherwise <b>false</b>.</value>
        public void IsParapetAttachement(bool isSet)
        {
            SetValue(EntityTypeProperty.IsParapetAttachment, isSet);
        }

        #endregion

        #region Serialization Support

        /// <summary>
        /// The format is "&lt;CanEditTag&gt;=0|1,&lt;CountTag&gt;=N,prop=value,…" with properties
        /// as enum numbers. Example: "E=1,C=2,5=1,7=0" gives editable with two properties.
        /// </summary>
        public static EntityTypeResults FromCompactString(string resultsString)
        {
            // Null, empty and blank strings all throw ArgumentNullException.
            if (string.IsNullOrWhiteSpace(resultsString))
            {
                throw new ArgumentNullException("resultsString", "Empty string.");
            }

            EntityTypeResults results = new EntityTypeResults();

            string[] resultElements = resultsString.Split(new char[] { ',' });
            // The two header elements are required even when there are no properties, as in
            // "E=0,C=0".
            if (resultElements.Length < 2)
            {
                throw new System.FormatException("Not enough data in the string to provide proper initialization.");
            }

            // should be first element so no need to do a 'for-each'
            string[] element = resultElements[0].Split(new char[] { '=' });
            int canEditEntityType;
            if ((element.Length != 2) || (element[0] != XmlTags.XmlResultsCanEditType) || (!int.TryParse(element[1], out canEditEntityType)))
            {
                throw new System.FormatException(string.Format("Bad formatting of the {0} element.", XmlTags.XmlResultsCanEditType));
            }
            // Any number other than 1, including 2, reads as not editable.
            results.CanEditEntityType = (canEditEntityType == 1);

            // should be second element so no need to do a 'for-each'
            element = resultElements[1].Split(new char[] { '=' });
            int detailCount;
            // The count must equal the number of property elements that follow, including obsolete
            // ones that are then skipped, which matches strings ToCompactString wrote before those
            // properties became obsolete.
            if ((element.Length != 2) || (element[0] != XmlTags.XmlResultsPropertyCollectionHeader) || (!int.TryParse(element[1], out detailCount)) || (detailCount != resultElements.Length - 2))
            {
                throw new System.FormatException(string.Format("Bad formatting of the {0} element.", XmlTags.XmlResultsPropertyCollectionHeader));
            }

            // going through remaining elements and setting each property
            for (int i = 2; i < resultElements.Length; ++i)
            {
                string[] curElement = resultElements[i].Split(new char[] { '=' });
                int propIntValue;
                int propValue;
                if ((curElement.Length != 2) || (!int.TryParse(curElement[0], out propIntValue)) || (!int.TryParse(curElement[1], out propValue)))
                {
                    throw new System.FormatException(string.Format("Bad formatting of a property setting element (element number {0}).", i));
                }

                // The cast accepts any integer, so undefined property numbers are stored as they
                // are.
                EntityTypeProperty propType = (EntityTypeProperty)propIntValue;

                if (!EntityTypePropertyData.IsObsoleteEntityTypeProperty(propType))
                {
                    // SetValue overwrites, so a repeated property number keeps its last value and
                    // no error is raised.
                    results.SetValue(propType, propValue);
                }
            }
            return results;
        }

        public static string ToCompactString(EntityTypeResults results)
        {
            if (results == null)
            {
                return string.Empty;
            }

            // Obsolete properties are left out of both the count and the list, so the header count
            // always matches the elements written.
            var validProperties = results.DetailedResults.Where(r => !EntityTypePropertyData.IsObsoleteEntityTypeProperty(r.Key));

            StringBuilder builder = new StringBuilder();

            // first element in the string
            builder.AppendFormat("{0}={1},", XmlTags.XmlResultsCanEditType, results.CanEditEntityType ? 1 : 0);

            // second element in the string
            builder.AppendFormat("{0}={1},", XmlTags.XmlResultsPropertyCollectionHeader, validProperties.Count());

            // loop remaining elements in the string to describe all the properties
            foreach (KeyValuePair<EntityTypeProperty, int> result in validProperties)
            {
                // The "d" format writes the numeric enum value, which FromCompactString parses
                // back with int.TryParse.
                builder.AppendFormat("{0}={1},", Enum.Format(typeof(EntityTypeProperty), result.Key, "d"), result.Value.ToString());
            }

            // Every element ends with a comma, so the trailing one is trimmed; the header always
            // precedes it, so the result is never empty.
            return builder.ToString().TrimEnd(new char[] { ',' });
        }
        #endregion

        #region Internal Functions

        internal void SetValue(EntityTypeProperty propType, int value)
        {
            DetailedResults[propType] = value;
        }

        internal void SetValue(EntityTypeProperty propType, bool value)
        {
            SetValue(propType, value ? 1 : 0);
        }

        internal bool GetValue(EntityTypeProperty propType, out int value)
        {
            return DetailedResults.TryGetValue(propType, out value);
        }

        #endregion
        #region ICloneable Members

        /// <summary>
        /// A deep copy of the dictionary; keys and values are value types, so the clone shares
        /// nothing with this object.
        /// </summary>
        public object Clone()
        {
            EntityTypeResults clone = new EntityTypeResults();
            clone.CanEditEntityType = this.CanEditEntityType;
            clone.DetailedResults.Clear();
            foreach (KeyValuePair<EntityTypeProperty, int> entityTypeProperty in this.DetailedResults)
            {
                clone.DetailedResults.Add(entityTypeProperty.Key, entityTypeProperty.Value);
            }
            return clone;
        }

        #endregion

        public override bool Equals(object obj)
        {
            // The == operator is not overloaded here, so this is a reference-equality check.
            if (this == obj)
            {
                return true;
            }

            EntityTypeResults other = obj as EntityTypeResults;
            
            if (other == null)
            {
                return false;
            }

            if (this.CanEditEntityType != other.CanEditEntityType)
            {
                return false;
            }

            // Equal counts plus every key matching means the two dictionaries hold exactly the
            // same entries.
            if (this.DetailedResults.Count != other.DetailedResults.Count)
            {
                return false;
            }

            foreach(KeyValuePair<EntityTypeProperty, int> detailedResult in this.DetailedResults)
            {
                if ((!other.DetailedResults.ContainsKey(detailedResult.Key)) || (other.DetailedResults[detailedResult.Key] != detailedResult.Value))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            // XOR does not depend on dictionary order, so equal instances hash the same. Key and
            // value are folded in together, so different entries can cancel out and collide.
            int hash = this.CanEditEntityType.GetHashCode();
            
            foreach(KeyValuePair<EntityTypeProperty, int> detailedResult in this.DetailedResults)
            {
                hash = hash ^ ((int)detailedResult.Key) ^ (detailedResult.Value);
            }

            return hash;
        }
    }
}
