using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Linq;

using LormeNix.Foundation.Utilities.Serialization;
using LormeNix.Foundation.Utilities.Xml.Attributes;

namespace Lormenix.Design.PlyToPlyDesign
{
    /// <summary> 
    /// Implementation class of the IPlyToPlySolution interface.
    /// </summary>
    [Serializable]
    [XmlRepresentable]
    internal sealed class PlyToPlySolution : IPlyToPlySolution, ISerializable
    {
        #region Private Data

        /// <summary>
        /// The general solutions.
        /// </summary>
        private readonly IEnumerable<ISolution> _generalSolutions;

        /// <summary>
        /// The concentrated side load information.
        /// </summary>
        private readonly IEnumerable<IConcentratedSideLoadInfo> _concentratedSideLoads;

        #endregion

        #region IPlyToPlySolution Members

        /// <summary>
        /// Collection of solutions that represents the fastener assembly (its properties are not
        /// dependent on position of the fastener patten).
        /// </summary>
        public IEnumerable<ISolution> GeneralSolutions
        {
            [XmlEnumerableElement(Name = "GeneralSolutions", ChildName = "ISolution")]
            get
            {
                return _generalSolutions;
            }
        }

        /// <summary>
        /// Collection of IConcentratedSideLoadInfo which represents the location, label, threshold, 
        /// and governing fastener assembly at all of the concentrated side load locations.
        /// This is used when Io (in-plane shear) exceeds the maximum Io and resisting side loads drop 
        /// below nominal.  Governing fastener assemblies are controlled by Io and For, except
        /// when the ply to ply screw governs. At that point, the screw list only contains the controlling
        /// screw fastener list.
        /// </summary>
        public IEnumerable<IConcentratedSideLoadInfo> ConcentratedSideLoads
        {
            [XmlEnumerableElement(Name = "ConcentratedSideLoads", ChildName = "IConcentratedSideLoadInfo")]
            get
            {
                return _concentratedSideLoads;
            }
        }

        #endregion

        #region Private Implementation

        /// <summary>
        /// Private Constructor for this class
        /// </summary>
        private PlyToPlySolution()
        { }

        /// <summary>
        /// Constructor for this class that uses an existing IPlyToPlySolution interface pointer for
        /// initialization.
        /// </summary>
        /// <param name="plyToPlySolution"></param>
        public PlyToPlySolution(
            IPlyToPlySolution plyToPlySolution)
        {
            // A null source or null member collection is caught below and leaves both collections
            // empty, so construction never fails on missing data.
            try
            {
                // Any other exception, such as a failing getter on the source, is not caught and
                // propagates.
                Ensure.ArgumentNotNull(plyToPlySolution, "plyToPlySolution");

                // Deep copies each entry into the private serializable types, so the stored
                // solution does not depend on the caller's implementation.
                _generalSolutions = CreateSolutions(plyToPlySolution.GeneralSolutions);
                _concentratedSideLoads = CreateConcentratedSideLoads(plyToPlySolution.ConcentratedSideLoads);
            }
            catch (ArgumentNullException)
            {
                // Also reached when a nested copy meets a null, such as a null note or label,
                // because Ensure throws ArgumentNullException for those; a partial result is
                // dropped.
                _generalSolutions = Enumerable.Empty<ISolution>();
                _concentratedSideLoads = Enumerable.Empty<IConcentratedSideLoadInfo>();
            }
        }

        /// <summary>
        /// Serialization constructtor for this class.
        /// </summary>
        private PlyToPlySolution(
            SerializationInfo info,
            StreamingContext context)
        {
            // The private default constructors are never called in deserialization; all state
            // comes from the stream through this helper.
            SerializationHelper.SetFields(this, info, context);
        }

        /// <summary>
        /// Implementation of the serialization interface function to get the
        /// object data of this object for the serializer.
        /// </summary>
        void ISerializable.GetObjectData(
            SerializationInfo info,
            StreamingContext context)
        {
            SerializationHelper.GetFieldData(this, info, context);
        }

        /// <summary>
        /// Helper function that initializes a colection of ISolution's from another.
        /// </summary>
        private static IEnumerable<ISolution> CreateSolutions(IEnumerable<ISolution> solutions)
        {
            // Throws ArgumentNullException; the public constructor turns that into empty
            // collections.
            Ensure.ArgumentNotNull(solutions, "solutions");

            List<ISolution> newSolutions = new List<ISolution>();

            foreach (var loopSolutions in solutions)
            {
                // Entries are copied in source order; a null entry throws from the Solution
                // constructor.
                newSolutions.Add(new Solution(loopSolutions));
            }

            return newSolutions;
        }

        /// <summary>
        /// Helper function that initializes a colection of IConcentratedSideLoadInfo's from another.
        /// </summary>
        private static IEnumerable<IConcentratedSideLoadInfo> CreateConcentratedSideLoads(IEnumerable<IConcentratedSideLoadInfo> concentratedSideLoads)
        {
            Ensure.ArgumentNotNull(concentratedSideLoads, "concentratedSideLoads");

            List<IConcentratedSideLoadInfo> newConcentratedSideLoads = new List<IConcentratedSideLoadInfo>();

            foreach (var loopConcentratedSideLoads in concentratedSideLoads)
            {
                // Each entry becomes a private ConcentratedSideLoadInfo with its own copied
                // solutions.
                newConcentratedSideLoads.Add(new ConcentratedSideLoadInfo(loopConcentratedSideLoads));
            }

            return newConcentratedSideLoads;
        }

        /// <summary>
        /// Helper function that initializes a colection of note strings from another.
        /// </summary>
        private static IEnumerable<string> CreateNotes(IEnumerable<string> notes)
        {
            Ensure.ArgumentNotNull(notes, "notes");

            List<string> newNotes = new List<string>();

            foreach (var loopNotes in notes)
            {
                // Each note must be non-null; a single null note stops the copy and throws.
                string newNote = Ensure.DataNotNull(loopNotes, "Note");
                newNotes.Add(newNote);
            }

            return newNotes;
        }

        /// <summary>
        /// Helper function that initializes a colection of dimensions from another.
        /// </summary>
        private static IEnumerable<IDimension> CreateDimensions(IEnumerable<IDimension> dimensions)
        {
            Ensure.ArgumentNotNull(dimensions, "dimensions");

            List<IDimension> newDimensions = new List<IDimension>();

            foreach (var loopDimensions in dimensions)
            {
                // Copies label and value; a null entry or null label throws.
                newDimensions.Add(new Dimension(loopDimensions));
            }

            return newDimensions;
        }


        /// <summary>
        /// Object that contains the solution (capacity) and information about the fasteners
        /// and then pattern.
        /// </summary>
        [Serializable]
        [XmlRepresentable]
        private sealed class Solution : ISolution, ISerializable
        {
            #region Private Data

            /// <summary>
            /// The fastener info.
            /// </summary>
            private readonly IFastenerInfo _fastenerInfo;

            /// <summary>
            /// The pattern info.
            /// </summary>
            private readonly IPatternInfo _patternInfo;

            /// <summary>
            /// The capacity of the solution.
            /// </summary>
            private readonly float _capacity;

            #endregion

            #region ISolution Members

            /// <summary>
            /// Gets the fastener info (id, location and Notes) used to complete the solution.
            /// </summary >
            public IFastenerInfo FastenerInfo
            {
                [XmlElement(Name = "FastenerInfo")]
                get
                {
                    return _fastenerInfo;
                }
            }

            /// <summary>
            /// Gets the pattern info associated with this solution.
            /// </summary>
            public IPatternInfo PatternInfo
            {
                [XmlElement(Name = "PatternInfo")]
                get
                {
                    return _patternInfo;
                }
            }

            /// <summary>
            /// Gets the capacity of the solution.
            /// </summary>
            public float Capacity
            {
                [XmlElement(Name = "Capacity")]
                get
                {
                    return _capacity;
                }
            }

            #endregion

            #region Private Implementation

            /// <summary>
            /// Constructor for this class.  It is private to prevent unintentional 
            /// construction without specifying the necessary variables.
            /// </summary>
            private Solution()
            { }

            internal Solution(
                ISolution solution)
            {
                Ensure.ArgumentNotNull(solution, "solution");
                // Capacity is copied as is, with no unit conversion.
                _capacity = solution.Capacity;

                // A null FastenerInfo or PatternInfo on the source throws from these constructors.
                _fastenerInfo = new FastenerInfo(solution.FastenerInfo);
                _patternInfo = new PatternInfo(solution.PatternInfo);
            }

            /// <summary>
            /// Serialization constructtor for this class.
            /// </summary>
            private Solution(
                SerializationInfo info,
                StreamingContext context)
            {
                // Restores the copied fastener, pattern and capacity without rerunning the null
                // checks.
                SerializationHelper.SetFields(this, info, context);
            }

            /// <summary>
            /// Implementation of the serialization interface function to get the
            /// object data of this object for the serializer.
            /// </summary>
            void ISerializable.GetObjectData(
                SerializationInfo info,
                StreamingContext context)
            {
                SerializationHelper.GetFieldData(this, info, context);
            }
            #endregion

        }

        /// <summary>
        /// Object that contains a fastener assemblies ID (same as the ID on the allowable forces) and notes.
        /// </summary>
        [Serializable]
        [XmlRepresentable]
        private sealed class FastenerInfo : IFastenerInfo, ISerializable
        {
            #region Private Data

            /// <summary>
            /// The fastener ID.
            /// </summary>
            private readonly Guid _id;

            /// <summary>
            /// The fastener notes.
            /// </summary>
            private readonly IEnumerable<string> _notes;

            #endregion

            #region IFastenerInfo Members

            /// <summary>
            /// This is the ID from the ply to ply screw or fastener at this point.
            /// Correlate this to an ID on Ila/Ile/Iin or Io.
            /// </summary>
            public Guid ID 
            {
                [XmlElement(Name = "ID")]
                get
                {
                    return _id;
                }
            }

            /// <summary>
            /// Gets the Notes pertinent to the fastener.
            /// </summary >
            public IEnumerable<string> Notes
            {
                [XmlEnumerableElement(Name = "Notes", ChildName = "Note")]
                get
                {
                    return _notes;
                }
            }
            #endregion

            #region Private Implementation

            /// <summary>
            /// Constructor for this class.  It is private to prevent unintentional 
            /// construction without specifying the necessary variables.
            /// </summary>
            private FastenerInfo()
            { }

            /// <summary>
            /// Constructor for this class.
            /// </summary>
            /// <param name="fastenerInfo"></param>
            internal FastenerInfo(
                IFastenerInfo fastenerInfo)
            {
                Ensure.ArgumentNotNull(fastenerInfo, "fastenerInfo");

                // The ID is kept unchanged so it still matches the fastener it names elsewhere.
                _id = fastenerInfo.ID;
                // Notes are copied into a new list, so a lazy source sequence is evaluated once
                // here.
                _notes = CreateNotes(fastenerInfo.Notes);
            }

            /// <summary>
            /// Constructor for this class.
            /// </summary>
            private FastenerInfo(
                SerializationInfo info,
                StreamingContext context)
            {
                SerializationHelper.SetFields(this, info, context);
            }

            /// <summary>
            /// Implementation of the serialization interface function to get the
            /// object data of this object for the serializer.
            /// </summary>
            void ISerializable.GetObjectData(
                SerializationInfo info,
                StreamingContext context)
            {
                SerializationHelper.GetFieldData(this, info, context);
            }
            #endregion
        }

        /// <summary>
        /// Object that contains the Pattern information (dimensions, notes)
        /// that defines the fastener pattern.
        /// </summary>
        [Serializable]
        [XmlRepresentable]
        private sealed class PatternInfo : IPatternInfo, ISerializable
        {
            #region Private Data

            /// <summary>
            /// The name of the pattern.
            /// </summary>
            private readonly string _name;

            /// <summary>
            /// The fastener quantity.
            /// </summary>
            private readonly int _fastenerQuantity;

            /// <summary>
            /// The pattern notes.
            /// </summary>
            private readonly IEnumerable<string> _notes;

            /// <summary>
            /// The pattern dimensions.
            /// </summary>
            private readonly IEnumerable<IDimension> _dimensions;

            #endregion

            #region IPatternInfo Members

            /// <summary>
            /// Gets the name of the pattern
            /// </summary >
            public string Name
            {
                [XmlElement(Name = "Name")]
                get
                {
                    return _name;
                }
            }

            /// <summary>
            /// Gets the fastener quantity to be used during the calculation of the pattern.
            /// </summary >
            public int FastenerQuantity
            {
                [XmlElement(Name = "FastenerQuantity")]
                get
                {
                    return _fastenerQuantity;
                }
            }

            /// <summary>
            /// Gets the Notes pertinent to the pattern.
            /// </summary >
            public IEnumerable<string> Notes
            {
                [XmlEnumerableElement(Name = "Notes", ChildName = "Note")]
                get
                {
                    return _notes;
                }
            }

            /// <summary>
            /// Gets the dimensions that describe the pattern.
            /// </summary >
            public IEnumerable<IDimension> Dimensions
            {
                [XmlEnumerableElement(Name = "Dimensions", ChildName = "IDimension")]
                get
                {
                    return _dimensions;
                }
            }
            #endregion

            #region Private Implementation

            /// <summary>
            /// Constructor for this class.  It is private to prevent unintentional 
            /// construction without specifying the necessary variables.
            /// </summary>
            private PatternInfo()
            { }

            /// <summary>
            /// Constructor for this class.
            /// </summary>
            /// <param name="patternInfo"></param>
            internal PatternInfo(
                IPatternInfo patternInfo)
            {
                Ensure.ArgumentNotNull(patternInfo, "patternInfo");

                // A null name throws; an empty name is accepted.
                _name = Ensure.DataNotNull(patternInfo.Name, "Name");
                // Quantity is copied without range checks, so zero or negative values pass
                // through.
                _fastenerQuantity = patternInfo.FastenerQuantity;
                _notes = CreateNotes(patternInfo.Notes);
                // Dimensions are copied in source order.
                _dimensions = CreateDimensions(patternInfo.Dimensions);
            }


            /// <summary>
            /// Serialization constructtor for this class.
            /// </summary>
            private PatternInfo(
                SerializationInfo info,
                StreamingContext context)
            {
                SerializationHelper.SetFields(this, info, context);
            }

            /// <summary>
            /// Implementation of the serialization interface function to get the
            /// object data of this object for the serializer.
            /// </summary>
            void ISerializable.GetObjectData(
                SerializationInfo info,
                StreamingContext context)
            {
                SerializationHelper.GetFieldData(this, info, context);
            }
            #endregion
        }

        /// <summary>
        /// Object that contains the Dimension (label, value) that are used to define the fastener pattern.
        /// </summary>
        [Serializable]
        [XmlRepresentable]
        private sealed class Dimension : IDimension, ISerializable
        {
            #region Private Data

            /// <summary>
            /// The label of the dimension.
            /// </summary>
            private readonly string _label;

            /// <summary>
            /// The value of the dimension.
            /// </summary>
            private readonly float _value;

            #endregion

            #region IDimension Members

            /// <summary>
            /// Gets the label of the dimension
            /// </summary >
            public string Label
            {
                [XmlElement(Name = "Label")]
                get
                {
                    return _label;
                }
            }

            /// <summary>
            /// Gets the value of the dimension.
            /// </summary >
            public float Value
            {
                [XmlElement(Name = "Value")]
                get
                {
                    return _value;
                }
            }

            #endregion

            #region Private Implementation

            /// <summary>
            /// Constructor for this class.  It is private to prevent unintentional 
            /// construction without specifying the necessary variables.
            /// </summary>
            private Dimension()
            { }


            /// <summary>
            /// Constructor for this class.
            /// </summary>
            /// <param name="dimension"></param>
            internal Dimension(
                IDimension dimension)
            {
                Ensure.ArgumentNotNull(dimension, "dimension");

                _label = Ensure.DataNotNull(dimension.Label, "Label");
                // The value is copied without unit conversion or range check.
                _value = dimension.Value;
            }

            /// <summary>
            /// Serialization constructtor for this class.
            /// </summary>
            private Dimension(
                SerializationInfo info,
                StreamingContext context)
            {
                SerializationHelper.SetFields(this, info, context);
            }

            /// <summary>
            /// Implementation of the serialization interface function to get the
            /// object data of this object for the serializer.
            /// </summary>
            void ISerializable.GetObjectData(
                SerializationInfo info,
                StreamingContext context)
            {
                SerializationHelper.GetFieldData(this, info, context);
            }
            #endregion
        }

        /// <summary>
        /// Object that contains the Concentrated Side Load Location label, dimensions, Io threshold, and solution
        /// (Ila and Ile fasteners).
        /// </summary>
        [Serializable]
        [XmlRepresentable]
        private sealed class ConcentratedSideLoadInfo : IConcentratedSideLoadInfo, ISerializable
        {
            #region Private Data

            /// <summary>
            /// The location of the concentrated side load.
            /// </summary>
            private readonly float _location;

            /// <summary>
            /// The label of the concentrated side load location.
            /// </summary>
            private readonly string _label;

            /// <summary>
            /// The Io force threshold.
            /// </summary>
            private readonly float _threshold;

            /// <summary>
            /// The governing solutions.
            /// </summary>
            private readonly IEnumerable<ISolution> _solutions;

            #endregion

            #region IConcentratedSideLoadInfo Members

            /// <summary>
            /// Gets the location of the concentrated side load.
            /// </summary >
            public float Location
            {
                [XmlElement(Name = "Location")]
                get
                {
                    return _location;
                }
            }

            /// <summary>
            /// Gets the label for this concentrated side load location.
            /// </summary >
            public string Label
            {
                [XmlElement(Name = "Label")]
                get
                {
                    return _label;
                }
            }

            /// <summary>
            /// Gets the Io Force threshold for this concentrated side load location.
            /// The value of this is the Io force value used during the calculation of this solution.
            /// </summary >
            public float Threshold
            {
                [XmlElement(Name = "Threshold")]
                get
                {
                    return _threshold;
                }
            }

            /// <summary>
            /// Gets the IIla and Ile solution describes the fastener assembly that is the
            /// governing fastener assembly at this concentrated side load location.
            /// </summary >
            public IEnumerable<ISolution> Solutions
            {
                [XmlEnumerableElement(Name = "Solutions", ChildName = "ISolution")]
                get
                {
                    return _solutions;
                }
            }
            #endregion

            #region Private Implementation

            /// <summary>
            /// Constructor for this class.  It is private to prevent unintentional 
            /// construction without specifying the necessary variables.
            /// </summary>
            private ConcentratedSideLoadInfo()
            { }


            /// <summary>
            /// Constructor for this class.
            /// </summary>
            /// <param name="concentratedSideLoadInfo"></param>
            internal ConcentratedSideLoadInfo(
                IConcentratedSideLoadInfo concentratedSideLoadInfo)
            {
                // The name passed here starts with a capital letter, unlike the parameter, and
                // appears as such in the exception text.
                Ensure.ArgumentNotNull(concentratedSideLoadInfo, "ConcentratedSideLoadInfo");

                // A null label throws; location and threshold are floats and need no check.
                _label = Ensure.DataNotNull(concentratedSideLoadInfo.Label, "Label");
                _location = concentratedSideLoadInfo.Location;
                _threshold = concentratedSideLoadInfo.Threshold;
                // A null solution list here throws and, through the public constructor, empties
                // the whole copied result.
                _solutions = CreateSolutions(concentratedSideLoadInfo.Solutions);
            }

            /// <summary>
            /// Serialization constructtor for this class.
            /// </summary>
            private ConcentratedSideLoadInfo(
                SerializationInfo info,
                StreamingContext context)
            {
                SerializationHelper.SetFields(this, info, context);
            }

            /// <summary>
            /// Implementation of the serialization interface function to get the
            /// object data of this object for the serializer.
            /// </summary>
            void ISerializable.GetObjectData(
                SerializationInfo info,
                StreamingContext context)
            {
                SerializationHelper.GetFieldData(this, info, context);
            }
            #endregion
        }

        /// <summary>
        /// Implements a set of functons that help insure that the function arguments or data within class objects
        /// are not null on assignment. 
        /// </summary>
        private static class Ensure
        {
            /// <summary>
            /// Throws an ArgumentNullException with the specified ArgumentName if an object representing an argument
            /// is null, otherwise simply return.
            /// </summary>
            /// <param name="data">An object representing the value of an argument.</param>
            /// <param name="ArgumentName">An object that stores the name of the object that is to be checked, because if 
            /// it is null we must be able to say exactly which function argument is to be blamed for the error.</param>
            internal static void ArgumentNotNull(
                object data,
                string ArgumentName)
            {
                if (data == null)
                {
                    // The text is passed as the parameter name, so the exception message shows it
                    // as the parameter with " cannot be null" appended.
                    throw new ArgumentNullException(ArgumentName + " cannot be null");
                }
            }

            /// <summary>
            /// Conditionally throws an ArgumentNullException if an object representing an argument is null.  Otherwise, 
            /// it return with the object, since it was not null.  This function is to be used for setting class data
            /// in the constructor or assignment.
            /// </summary>
            /// <typeparam name="T">a class instance object</typeparam>
            /// <param name="data">An object representing the value of an argument.</param>
            /// <param name="dataName">An object that stores the name of the object that is to be checked, because if 
            /// it is null we must be able to say exactly which function argument is to be blamed for the error.</param>
            /// <returns>An object, that is typed to the given interface, if the object is not null.</returns>
            internal static T DataNotNull<T>(
                T data, 
                string dataName)
            {
                // Returning the checked value lets constructors check and assign in one
                // expression.
                PlyToPlySolution.Ensure.ArgumentNotNull(data, dataName);
                return data;
            }
        }

        #endregion
    }
}
