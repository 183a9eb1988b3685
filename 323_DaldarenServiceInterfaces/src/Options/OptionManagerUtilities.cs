/*
 * Collects helpers for the options feature of a design. OptionManagerUtilities gathers the names
 * and abbreviations already used in a DisplayOptionsJobData hierarchy and produces letter codes
 * for new options, while OptionableUtil widens a reference segment using the segments stored in a
 * site-specific conflict. The OptionModify and OptionReplace data classes each hold one value
 * under an integer ID and judge whether a second instance of the same kind holds equal contents,
 * falling back to the tolerance and list comparers defined here. The property-based variants
 * record which fields differ; the modify variant can also refresh those values from another
 * instance and write them into a properties object, rebuilding flyweighted ancestors when a field
 * cannot be set in place. OptionReplaceState keeps replacement data per ID for undo and redo and
 * compares it with a current state, and ModificationIdentifier pairs an entity with a modification
 * ID as a hashable key.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Timers;
using System.Linq;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

using LormeNix.BuildingCode;
using LormeNix.EntityType.BusinessEntities;
using LormeNix.Foundation.Units;
using LormeNix.Materials.Model;
using LormeNix.ModeledTruss.Interface;
using LormeNix.ModelApp.Interfaces;
using LormeNix.ModeledWall.Interface;
using LormeNix.Truss.Helper.Interfaces;

using Daldaren.BcdManager;
using Daldaren.Geometry;
using Daldaren.Logging;
using Daldaren.Reflection;
using Daldaren.Shared;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Shared.DisplayProperties.Options;
using Daldaren.Shared.ModelData;
using Daldaren.Shared.ModelData.Elevations;
using Daldaren.Shared.ModelData.Interfaces;
using Daldaren.Shared.ModelData.Pieces;

namespace Daldaren.ServiceInterfaces.Options
{
    /// <summary>
    /// Stateless helpers that read an options job and produce names for new options; both members
    /// are static.
    /// </summary>
    public static class OptionManagerUtilities
    {
        /// <summary>
        /// First letter of the generated sequence; GenerateAlphabeticSequence adds offsets 0 to 25
        /// to it, so codes use A through Z.
        /// </summary>
        private const char _startingSequenceChar = 'A';

        /// <summary>
        /// Generates a hash set which holds all of the unique names on all levels of the options hierarchy that exists in the design
        /// </summary>
        /// <param name="currentJobData"></param>
        /// <returns></returns>
        public static HashSet<NamingData> GetCurrentNamingData(DisplayOptionsJobData currentJobData)
        {
            // Needs a job that holds a container: OptionContainerProperties returns null when none
            // is present, and reading its ID then throws. The container goes in first, under its
            // primary elevation name and abbreviation.
            HashSet<NamingData> namingData = new HashSet<NamingData>();
            namingData.Add(new NamingData()
            {
                ID = currentJobData.OptionContainerProperties.ID,
                Name = currentJobData.OptionContainerProperties.PrimaryElevationName,
                Abbreviation = currentJobData.OptionContainerProperties.Abbreviation
            });

            // The flat set covers options at every depth, and option combos are filtered out so
            // they contribute no names. Two options sharing an ID make GetFlatPropertiesSet throw,
            // because it fills its dictionary with Add.
            namingData.UnionWith(
                currentJobData.GetFlatPropertiesSet()
                .Where(o => !o.Value.IsOptionCombo).Select(k => k.Value)
                .Select(op => new NamingData()
                {
                    ID = op.ID,
                    Name = op.OptionName,
                    Abbreviation = op.Abbreviation
                }));

            return namingData;
        }

        /// <summary>
        /// Generates a value that can be set to the abbreviation propertiy of a new Option Props
        /// </summary>
        /// <remarks>
        /// This will return a sequence value, eg A, B, AA, AB etc.
        /// </remarks>
        /// <param name="index"></param>
        /// <returns></returns>
        public static string GenerateAlphabeticSequence(int index)
        {
            // Builds the code from its last letter backwards, inserting each new letter at the
            // front.
            StringBuilder sb = new StringBuilder();
            int startValue = (int)_startingSequenceChar;

            // The do loop guarantees at least one letter, so index 0 still yields A; the loop ends
            // once index drops below zero.
            do
            {
                // Each pass takes the lowest base-26 digit, then subtracts one after dividing so
                // the next position counts from A rather than from a zero digit, which makes this
                // bijective base 26. For index 27: 27 % 26 = 1 gives B, index becomes 27 / 26 - 1
                // = 0, which gives A, index becomes -1 and the loop ends, so the result is AB.
                // Index 0 gives A, 25 gives Z and 26 gives AA.
                int charIndex = index % 26;
                sb.Insert(0, (char)(startValue + charIndex));
                index = (index / 26) - 1;
            } while (index >= 0);

            return sb.ToString();
        }
    }

    /// <summary>
    /// Resolves reference segments of site-specific items against the conflicting values recorded
    /// for them.
    /// </summary>
    public class OptionableUtil
    {
        /// <summary>
        /// Selects which end modification to resolve; RefSegment is the only value, and for any
        /// other value cast to this type neither overload consults the conflicts.
        /// </summary>
        public enum EndModifications
        {
            RefSegment,
        }

        /// <summary>
        /// Works on a LineSeg built from the input and merges into it each conflict value through
        /// UnionLine, in the order ConflictList yields them.
        /// </summary>
        public static LineSeg GetResolvedReferenceSegmentForSiteSpecific(LineSeg inputRegSeg, EndModifications modificationID,
            SiteSpecificConflictDetail conflict)
        {
            LineSeg resolvedRegSeg = new LineSeg(inputRegSeg);

            if (modificationID == EndModifications.RefSegment)
            {
                // Null entries in the conflict list are skipped rather than treated as empty
                // segments.
                foreach (OptionModifyData<LineSeg> data in conflict.ConflictList.Values)
                {
                    if (data != null)
                    {
                        resolvedRegSeg.UnionLine(data.Value);
                    }
                }
            }

            return resolvedRegSeg;
        }

        /// <summary>
        /// 3D counterpart: instead of a union call, it picks new endpoints by their distance from
        /// the input's opposite ends.
        /// </summary>
        public static LineSeg3D GetResolvedReferenceSegmentForSiteSpecific(LineSeg3D inputRegSeg, EndModifications modificationID,
            SiteSpecificConflictDetail conflict)
        {
            // With no farther conflict point, the result keeps the input endpoints.
            Point3D newStart = inputRegSeg.StartPoint;
            Point3D newEnd = inputRegSeg.EndPoint;

            if (modificationID == EndModifications.RefSegment)
            {
                // The maxima start at the input's squared length, so only a conflict point lying
                // farther from the opposite end than the input endpoint replaces anything.
                float maxStartDist = inputRegSeg.StartPoint.SqDistance(inputRegSeg.EndPoint);
                float maxEndDist = inputRegSeg.EndPoint.SqDistance(inputRegSeg.StartPoint);
                // Distances are always measured against the input's endpoints, not the updated
                // ones, and the test is strict, so on a tie the first conflict seen keeps its
                // place. Start and end are chosen independently and may come from different
                // conflicts.
                foreach (OptionModifyData<LineSeg3D> data in conflict.ConflictList.Values)
                {
                    if (data != null)
                    {
                        // The new start is the conflict start farthest from the input end, and the
                        // new end is the conflict end farthest from the input start. This widens
                        // the segment. For example, with input (0,0,0) to (10,0,0) and a conflict
                        // start at (-2,0,0), the squared distance is 144, which is more than 100, so
                        // the start moves to -2.
                        if (data.Value.StartPoint.SqDistance(inputRegSeg.EndPoint) > maxStartDist)
                        {
                            newStart = data.Value.StartPoint;
                            maxStartDist = data.Value.StartPoint.SqDistance(inputRegSeg.EndPoint);
                        }
                        if (data.Value.EndPoint.SqDistance(inputRegSeg.StartPoint) > maxEndDist)
                        {
                            newEnd = data.Value.EndPoint;
                            maxEndDist = data.Value.EndPoint.SqDistance(inputRegSeg.StartPoint);
                        }
                    }
                }
            }

            // Returned as a new LineSeg3D even when neither endpoint changed.
            return new LineSeg3D(newStart, newEnd);
        }
    }

    #region IOptionModifyData
    /// <summary>
    /// Specialized OptionModifyData
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class OptionModifyData<T> : IOptionModifyData
    {
        /// <summary>
        /// Defaults to false, so Integrate takes over incoming values unless a caller enables
        /// merging.
        /// </summary>
        private bool merge = false;
        private int id;
        private T val;
        /// <summary>
        /// The comparer is not serialized, so after a round trip CompareContents falls back to the
        /// value's own Equals unless the other side still has a comparer.
        /// </summary>
        [NonSerialized]
        private IEqualityComparer<T> comparer;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        public OptionModifyData(int id, T value)
        {
            this.id = id;
            this.val = value;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        /// <param name="equalityComparer"></param>
        public OptionModifyData(int id, T value, IEqualityComparer<T> equalityComparer) : this(id, value)
        {
            // Optional; when set, CompareContents uses it in place of Equals.
            comparer = equalityComparer;
        }

        /// <summary>
        /// Takes over the value of the given data when merges are not allowed
        /// </summary>
        /// <param name="data"></param>
        public void Integrate(IOptionModifyData data)
        {
            // Only data of the same generic type is taken over; data of another kind, or any data
            // while AllowMerges is true, leaves this value as it is.
            if (data is OptionModifyData<T> && !AllowMerges)
            {
                Value = ((OptionModifyData<T>)data).Value;
            }
        }

        /// <summary>
        /// Gets and Sets if this data is allowed to merge
        /// </summary>
        public bool AllowMerges
        {
            get { return merge; }
            set { merge = value; }
        }

        /// <summary>
        /// ID of the option modification
        /// </summary>
        public int ID
        {
            get { return id; }
        }

        /// <summary>
        /// Returing the stored value
        /// </summary>
        /// <returns>Stored value</returns>
        public object GetValue()
        {
            return val;
        }

        /// <summary>
        /// Gets and Sets the stored values
        /// </summary>
        public T Value
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
            }
        }
        /// <summary>
        /// Checks to see if the values are different
        /// </summary>
        /// <param name="other">Data to compare to</param>
        /// <returns>If values are different, return false</returns>
        public bool CompareContents(IOptionModifyData other)
        {
            // Order of checks: this instance's comparer, then the other's, then Equals on this
            // value, and finally true when both values are null. A different data type, or a null
            // here against a non-null value there, gives false.
            if(other is OptionModifyData<T> otherColor)
            {
                if (comparer is not null)
                {
                    return comparer.Equals(Value, otherColor.Value);
                }

                if (otherColor.comparer is not null)
                {
                    return otherColor.comparer.Equals(Value, otherColor.Value);
                }

                if (val is not null)
                {
                    return val.Equals(otherColor.Value);
                }

                if (otherColor.Value is null)
                {
                    return true;
                }
            }

            return false;
        }

    }
    #endregion IOptionModifyData

    #region IEqualityComparers
    public class ListEqualityComparer<T> : IEqualityComparer<List<T>>
    {
        /// <summary>
        /// Shared instance; the private constructor makes this the only way to obtain the comparer.
        /// </summary>
        public static readonly ListEqualityComparer<T> Instance = new ListEqualityComparer<T>();

        private ListEqualityComparer() { }

        public bool Equals(List<T> x, List<T> y)
        {
            // Two null lists count as equal and one null as unequal; otherwise elements are
            // compared in order with the default comparer for T, so the same items in another
            // order differ.
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }

            return x.SequenceEqual(y);
        }

        /// <summary>
        /// Hashing by count stays consistent with Equals, since equal lists always have equal
        /// lengths; lists of the same length share a bucket.
        /// </summary>
        public int GetHashCode(List<T> obj)
        {
            return obj.Count;
        }
    }

    public class DistanceListEqualityComparer : IEqualityComparer<List<float>>
    {
        public static readonly DistanceListEqualityComparer Instance = new DistanceListEqualityComparer();

        private DistanceListEqualityComparer() { }

        public bool Equals(List<float> x, List<float> y)
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }

            // Elements are matched pairwise within the distance tolerance; lists of different
            // lengths are unequal.
            return x.SequenceEqual(y, DistanceEqualityComparer.Instance);
        }

        /// <summary>
        /// A count-based hash agrees with tolerance equality, since element values never enter the
        /// hash.
        /// </summary>
        public int GetHashCode(List<float> obj)
        {
            return obj.Count;
        }
    }

    public class DistanceEqualityComparer : IEqualityComparer<float>
    {
        public static readonly DistanceEqualityComparer Instance = new DistanceEqualityComparer();

        private DistanceEqualityComparer() { }

        public bool Equals(float x, float y)
        {
            // Strict comparison: values exactly one tolerance apart are treated as different. The
            // test is not transitive, so a may be near b and b near c while a and c differ.
            return Math.Abs(x - y) < Units.ToleranceDistance;
        }

        public int GetHashCode(float obj)
        {
            return obj.GetHashCode();
        }
    }

    public class FPointListEqualityComparer : IEqualityComparer<List<FPoint>>
    {
        public static readonly FPointListEqualityComparer Instance = new FPointListEqualityComparer();

        private FPointListEqualityComparer() { }

        public bool Equals(List<FPoint> x, List<FPoint> y)
        {
            if (x == null && y == null)
            {
                return true;
            }
            else if (x == null || y == null)
            {
                return false;
            }

            // Same null rules as the other list comparers, with points matched pairwise within
            // tolerance.
            return x.SequenceEqual(y, FPointEqualityComparer.Instance);
        }

        public int GetHashCode(List<FPoint> obj)
        {
            return obj.Count;
        }
    }

    public class FPointEqualityComparer : IEqualityComparer<FPoint>
    {
        public static readonly FPointEqualityComparer Instance = new FPointEqualityComparer();

        private FPointEqualityComparer() { }

        public bool Equals(FPoint fp1, FPoint fp2)
        {
            // Also covers both points being null.
            if (ReferenceEquals(fp1, fp2))
            {
                return true;
            }

            if (fp1 == null || fp2 == null)
            {
                return false;
            }

            // Each axis is checked separately, so the accepted region around fp1 is a square with
            // sides of twice the tolerance, not a circle.
            return Math.Abs(fp1.X - fp2.X) < Units.ToleranceDistance && Math.Abs(fp1.Y - fp2.Y) < Units.ToleranceDistance;
        }

        public int GetHashCode(FPoint obj)
        {
            return obj.GetHashCode();
        }
    }
    #endregion


    [Serializable]
    public class OptionModifyPropertyData : IOptionModifyData
    {
        private int id;
        /// <summary>
        /// The properties object is not serialized; only the ID and the recorded changes survive a
        /// round trip.
        /// </summary>
        [NonSerialized]
        private LormeNix.DisplayProperties.PropertiesBase props;
        private List<PropertyDetail> changes;

        public OptionModifyPropertyData(int id, LormeNix.DisplayProperties.PropertiesBase properties)
        {
            this.id = id;
            this.props = properties;
        }

        public int ID
        {
            get { return id; }
        }

        public object GetValue()
        {
            return props;
        }

        /// <summary>
        /// Returns true when updates is not this type, leaving any earlier change list as it was.
        /// Otherwise the change list is rebuilt on each call from the comparer's field differences,
        /// storing each field name with its OldValue; Integrate and UpdateProperties later consume
        /// these entries.
        /// </summary>
        public virtual bool CompareContents(IOptionModifyData updates)
        {
            OptionModifyPropertyData compareData = updates as OptionModifyPropertyData;
            bool same = true;

            if (compareData != null)
            {
                changes = new List<PropertyDetail>();
                PropertyComparer comparer = new PropertyComparer();
                same = comparer.Compare(Properties, compareData.Properties);
                if (!same)
                {
                    foreach (FieldComparison comparison in comparer.FieldDifferences)
                    {
                        changes.Add(new PropertyDetail(comparison.FieldName, comparison.OldValue));
                    }
                }
            }

            return same;
        }

        /// <summary>
        /// Depends on a prior CompareContents call, because with no recorded changes there is
        /// nothing to refresh. Each recorded detail gets the value read by name from the other
        /// data's properties, and a FormatException leaves that detail holding its earlier value.
        /// </summary>
        public void Integrate(IOptionModifyData data)
        {
            if (PropertyChanges != null)
            {
                var derivedData = data as OptionModifyPropertyData;
                foreach (PropertyDetail detail in PropertyChanges)
                {
                    try
                    {
                        detail.Value = Reflector.GetValue(derivedData.Properties, detail.PropertyName);
                    }
                    catch (FormatException)
                    {
                    }
                }
            }
        }

        public LormeNix.DisplayProperties.PropertiesBase Properties
        {
            get { return props; }
        }

        public List<PropertyDetail> PropertyChanges
        {
            get
            { 
                // A missing list yields a fresh empty list each time, so items added to it are not
                // kept.
                if (changes == null)
                {
                    return new List<PropertyDetail>(); //Return an empty list if there are no changes

                }
                return changes;
            }
        }

        /// <summary>
        /// Applies each recorded change to the given object. Writable members without a flyweighted
        /// ancestor are set in place on their parent; the rest go through SetFlyweightedObject,
        /// which may return a different root, so callers must use the result. The copies map is
        /// shared by all changes in one call, so several changes under one member path land on the
        /// same cloned parent.
        /// </summary>
        public LormeNix.DisplayProperties.PropertiesBase UpdateProperties(LormeNix.DisplayProperties.PropertiesBase props)
        {
            var clonedProps = props;
            Dictionary<string, object> copies = new Dictionary<string, object>();
            foreach (var pd in PropertyChanges) 
            {
                try
                {
                    var md = Reflector.GetMemberDetail(clonedProps, pd.PropertyName);
                    // A name the reflector cannot resolve is skipped.
                    if (md != null)
                    {
                        if (md.CanWrite && !md.IsAncestorFlyweighted)
                        {
                            //If the parent has not been flyweighted, the flyweighted head properties can be modified and the original values are propagated throughout the options properties
                            SetValue(md.ParentObject, md.MemberInfo, pd.Value);
                        }
                        else
                        {
                            clonedProps = SetFlyweightedObject(clonedProps, md, pd.Value, copies);
                        }
                    }
                }
                catch (FormatException)
                { 
                }
            }
            return clonedProps;
        }

        /// <summary>
        /// Builds a replacement for the object holding the member, then walks up the member path,
        /// making each replacement the new value of its parent slot until a write succeeds or the
        /// path is empty. A factory on the parent type builds the replacement when one exists, and
        /// at an empty path the replacement is the root itself and is returned. Without a factory,
        /// a cloned parent is modified instead, cloned once per path through copiedObjMap.
        /// </summary>
        private LormeNix.DisplayProperties.PropertiesBase SetFlyweightedObject(LormeNix.DisplayProperties.PropertiesBase props, MemberDetail md, object newVal, Dictionary<string, object> copiedObjMap)
        {
            LormeNix.DisplayProperties.PropertiesBase returnProps = props;
            bool setValueFinished = false;
            object newFlyweight = CreateNewFlyweight(md, newVal);
            if (newFlyweight != null)
            {
                if (md.MemberPath.Length > 0)
                {
                    // Reflector.SetValue reports whether the write went through; a false result
                    // sends the replacement one level up.
                    setValueFinished = Reflector.SetValue(returnProps, md.MemberPath, newFlyweight);
                }
                else
                {
                    returnProps = newFlyweight as LormeNix.DisplayProperties.PropertiesBase;
                    setValueFinished = true;
                }
            }
            else
            {
                if (md.CanWrite)
                {
                    //If the flyweight doesnt have a factory method to create a new instance, there has to already be a copy of the original flyweight ancestor for the value to be set correctly
                    if (!copiedObjMap.ContainsKey(md.MemberPath))
                    {
                        copiedObjMap.Add(md.MemberPath, ObjectCloner.Clone<object>(md.ParentObject));
                    }
                    newFlyweight = copiedObjMap[md.MemberPath];
                    SetValue(newFlyweight, md.MemberInfo, newVal);
                }
            }

            if (!setValueFinished && !string.IsNullOrEmpty(md.MemberPath)) //MemberPath contains the nested path of object hierarchy to get to the flyweighted object
            {
                //The Member path retrieved earlier must be updated every time a flyweihgt is replaced by one of its ancestors.                
                var tempMd = Reflector.GetMemberDetail(returnProps, md.MemberPath);
                // The detail fetched for the path describes the slot that holds the replaced
                // object, so the recursion stores newFlyweight there.
                returnProps = SetFlyweightedObject(returnProps, tempMd, newFlyweight, copiedObjMap);
            }
            return returnProps;
        }

        /// <summary>
        /// Looks for a method named New, then NewInstance, on the parent's runtime type, taking the
        /// parent, the member and the new value; GetMethod with these types finds only public
        /// methods with that exact signature. It is invoked with the parent as target, and null is
        /// returned when neither exists.
        /// </summary>
        private object CreateNewFlyweight(MemberDetail md, object newVal)
        {
            object flyweight = null;
            var opsType = md.ParentObject.GetType();
            var factoryMethod = opsType
                .GetMethod("New",
                new[] { opsType, typeof(MemberInfo), typeof(object) });
            if (factoryMethod == null)
            {
                factoryMethod = opsType
                    .GetMethod("NewInstance",
                    new[] { opsType, typeof(MemberInfo), typeof(object) });
            }

            if (factoryMethod != null)
            {
                var factoryParams = new object[] { md.ParentObject, md.MemberInfo, newVal };
                flyweight = factoryMethod.Invoke(md.ParentObject, factoryParams);
            }

            return flyweight;
        }
        /// <summary>
        /// Only fields are written; a property or any other member kind leaves the object
        /// unchanged.
        /// </summary>
        private void SetValue(object obj, MemberInfo memberInfo, object newValue)
        {
            FieldInfo field = memberInfo as FieldInfo;
            if (field != null)
            {
                field.SetValue(obj, newValue);
            }
        }
        /// <summary>
        /// Deep-copies by serializing into memory and reading the result back, so the source and
        /// everything it references must be serializable, and fields marked NonSerialized come back
        /// with default values.
        /// </summary>
        public static class ObjectCloner
        {
            public static T Clone<T>(T source)
            {
                // Don't serialize a null object, simply return the default for that object
                if (source == null)
                {
                    return default(T);
                }

                // A null source has already returned default; this checks only the top-level
                // runtime type.
                if (!source.GetType().IsSerializable)
                {
                    throw new ArgumentException("The type must be serializable");
                }

                IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                Stream stream = new MemoryStream();
                using (stream)
                {
                    formatter.Serialize(stream, source);
                    // The stream is rewound so that deserialization reads from the start of what
                    // was just written.
                    stream.Seek(0, SeekOrigin.Begin);
                    return (T)formatter.Deserialize(stream);
                }
            }
        }
    }


    /// <summary>
    /// Name and value of one changed field; the name is fixed, while Integrate overwrites Value.
    /// </summary>
    [Serializable]
    public  class PropertyDetail
    {
        private string name;
        private object val;
        public PropertyDetail(string propertyName, object value)
        {
            name=propertyName;
            val=value;
        }
        public string PropertyName
        {
            get { return name; }
        }

        public object Value
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
            }
        }
    }

    #region IOptionReplaceData

    /// <summary>
    /// Replacement counterpart of OptionModifyData without merging; UseForComparison lets a state
    /// skip this entry in DoStatesMatch.
    /// </summary>
    [Serializable]
    public class OptionReplaceData<T> : IOptionReplaceData
    {
        private int id;
        private T val;
        private bool useForComparison;
        /// <summary>
        /// Not serialized, so a deserialized instance compares with Equals unless the other side
        /// has a comparer.
        /// </summary>
        [NonSerialized]
        private IEqualityComparer<T> comparer;

        public OptionReplaceData(int id, T value, bool useForComparison)
        {
            this.id = id;
            this.val = value;
            this.useForComparison = useForComparison;
        }

        /// <summary>
        /// Supplying a comparer always marks the data for comparison.
        /// </summary>
        public OptionReplaceData(int id, T value, IEqualityComparer<T> equalityComparer) : this(id, value, true)
        {
            comparer = equalityComparer;
        }

        public int ID
        {
            get { return id; }
        }

        public object GetValue()
        {
            return val;
        }

        public T Value
        {
            get
            {
                return val;
            }
            set
            {
                val = value;
            }
        }

        public bool UseForComparison
        {
            get
            {
                return useForComparison;
            }
        }

        /// <summary>
        /// Same order of checks as OptionModifyData.CompareContents: own comparer, the other's
        /// comparer, Equals, then two nulls count as equal.
        /// </summary>
        public bool CompareContents(IOptionReplaceData other)
        {
            if (other is OptionReplaceData<T> otherProperties)
            {
                if (comparer is not null)
                {
                    return comparer.Equals(Value, otherProperties.Value);
                }

                if (otherProperties.comparer is not null)
                {
                    return otherProperties.comparer.Equals(Value, otherProperties.Value);
                }

                if (val is not null)
                {
                    return val.Equals(otherProperties.Value);
                }

                if (otherProperties.Value is null)
                {
                    return true;
                }
            }

            return false;
        }
    }
    #endregion IOptionReplaceData

    #region IOptionReplacePropertyData
    /// <summary>
    /// Property-based replacement data; unlike the modify variant it only records differences and
    /// has no way to write them back.
    /// </summary>
    [Serializable]
    public class OptionReplacePropertyData : IOptionReplaceData
    {
        private int id;
        [NonSerialized]
        private LormeNix.DisplayProperties.PropertiesBase props;
        private List<PropertyDetail> changes;

        public OptionReplacePropertyData(int id, LormeNix.DisplayProperties.PropertiesBase properties)
        {
            this.id = id;
            this.props = properties;
        }

        public int ID
        {
            get { return id; }
        }

        public object GetValue()
        {
            return props;
        }

        /// <summary>
        /// Always part of state comparison.
        /// </summary>
        public bool UseForComparison
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true and keeps the old change list when updates is null or of another type;
        /// otherwise it rebuilds the changes from the field differences, each with its old value.
        /// </summary>
        public virtual bool CompareContents(IOptionReplaceData updates)
        {
            OptionReplacePropertyData compareData = updates as OptionReplacePropertyData;
            bool same = true;

            if (compareData != null)
            {
                changes = new List<PropertyDetail>();
                PropertyComparer comparer = new PropertyComparer();
                same = comparer.Compare(Properties, compareData.Properties);
                if (!same)
                {
                    foreach (FieldComparison comparison in comparer.FieldDifferences)
                    {
                        changes.Add(new PropertyDetail(comparison.FieldName, comparison.OldValue));
                    }
                }
            }

            return same;
        }

        public LormeNix.DisplayProperties.PropertiesBase Properties
        {
            get { return props; }
        }

        public List<PropertyDetail> PropertyChanges
        {
            get
            {
                if (changes == null)
                {
                    return new List<PropertyDetail>(); //Return an empty list if there are no changes

                }
                return changes;
            }
        }
    }
    #endregion IOptionReplacePropertyData

    #region IOptionReplaceState

    /// <summary>
    /// Data which is stored by a command.
    /// </summary>
    [Serializable]
    public abstract class OptionReplaceState : IOptionReplaceState, LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento
    {
        /// <summary>
        /// The entity and the per-ID data together form the memento used for undo and redo.
        /// </summary>
        private IEntity ent;
        private Dictionary<int, IOptionReplaceData> stateData;

        /// <summary>
        /// Leaves stateData null, so Add and the indexer fail until SetData has filled it.
        /// </summary>
        protected OptionReplaceState()
        { }

        public OptionReplaceState(IOptionReplace entity)
        {
            this.ent = entity;
            stateData = new Dictionary<int, IOptionReplaceData>();
        }

        /// <summary>
        /// Packs the entity and the data values into a two-element array; SetData relies on this
        /// order.
        /// </summary>
        LormeNix.Persistence.Utilities.UndoRedoMemento LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.GetData()
        {
            IOptionReplaceData[] data = stateData.Values.ToArray();
            return new LormeNix.Persistence.Utilities.UndoRedoMemento(new object[] { ent, data });
        }
        /// <summary>
        /// Restores from the array made by GetData: position 0 is cast to IOptionReplace and
        /// position 1 is rebuilt into a dictionary keyed by each item's ID. A repeated ID in the
        /// array would make Add throw, and an array built from GetData's dictionary never holds
        /// one.
        /// </summary>
        void LormeNix.Persistence.Utilities.ISpecializedUndoRedoMemento.SetData(LormeNix.Persistence.Utilities.UndoRedoMemento memento)
        {
            ent = (IOptionReplace)((object[])memento.StateData)[0];
            var data = (IOptionReplaceData[])((object[])memento.StateData)[1];
            stateData = new Dictionary<int, IOptionReplaceData>();
            for (int i = 0; i < data.Length; i++)
            {
                stateData.Add(data[i].ID, data[i]);
            }
        }


        public IEntity Entity
        {
            get { return ent; }
        }

        /// <summary>
        /// Stores the value under its own ID, replacing any earlier entry with that ID.
        /// </summary>
        public void Add(IOptionReplaceData value)
        {
            stateData[value.ID] = value;
        }

        /// <summary>
        /// Reading a missing ID returns null rather than throwing.
        /// </summary>
        public IOptionReplaceData this[int index]
        {
            get
            {
                IOptionReplaceData data;
                stateData.TryGetValue(index, out data);
                return data;
            }
            set
            {
                stateData[index] = value;
            }
        }

        /// <summary>
        /// Walks only this state's IDs, skips entries not used for comparison, and stops at the
        /// first mismatch; an empty state always matches. An ID absent from currentState passes
        /// null, which OptionReplaceData treats as a mismatch and OptionReplacePropertyData as a
        /// match.
        /// </summary>
        public bool DoStatesMatch(IOptionReplaceState currentState)
        {
            bool stateMatches = true;
            foreach (int id in stateData.Keys)
            {
                if (stateData[id].UseForComparison && !stateData[id].CompareContents(currentState[id]))
                {
                    stateMatches = false;
                    break;
                }
            }

            return stateMatches;
        }


    }
    #endregion IOptionReplaceState
    /// <summary>
    /// Key pairing an entity with a modification ID.
    /// </summary>
    public class ModificationIdentifier
    {
        public ModificationIdentifier(IEntity entity, int modID)
        {
            Entity = entity;
            ModificationID = modID;
        }

        public IEntity Entity { get; set; }

        public int ModificationID { get; set;}

        public override bool Equals(object obj)
        {
            if (obj is ModificationIdentifier other)
            {
                // Entity is compared by reference through == on the interface type, so two
                // distinct entity objects with equal contents never match.
                return Entity == other.Entity && this.ModificationID == other.ModificationID;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The XOR of the two hashes agrees with Equals. Both properties are settable, so
            // changing either while the instance is a key in a set or dictionary changes its hash.
            return Entity.GetHashCode() ^ this.ModificationID.GetHashCode();
        }
    }
}
