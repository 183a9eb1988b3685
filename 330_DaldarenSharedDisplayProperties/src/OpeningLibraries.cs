using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Daldaren.Serialization;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// A job that makes settings from its libraries (the opening libraries the wall input offers).
    /// The job implements it.
    /// </summary>
    public interface ILibrarySettingsContainer
    {
        /// <summary>
        /// The settings of the library that the display type shows.
        /// </summary>
        PropertiesBase CreateFromLibrary<T>();

        /// <summary>
        /// The settings of the library that the display type shows, the type given at run time
        /// (part 204's junctions and critical studs ask the job so, as IJob's callers do).
        /// </summary>
        object CreateFromLibrary(System.Type displayType);
    }

    /// <summary>
    /// One opening library, known by its name.
    /// </summary>
    [Serializable]
    public class OpeningLibrary : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        public OpeningLibrary(string name)
        {
            Name = name;
        }

        private OpeningLibrary(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public string Name { get; set; }

        public override void InitializeDefaultValues()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    /// <summary>
    /// The opening libraries of a job.
    /// </summary>
    [Serializable]
    public class OpeningLibraryCollection : LormeNix.DisplayProperties.PropertiesBase, Daldaren.Interfaces.IPersist, ISerializable
    {
        public OpeningLibraryCollection()
        {
        }

        /// <summary>
        /// A collection of the same libraries.
        /// </summary>
        public OpeningLibraryCollection(OpeningLibraryCollection source)
        {
            foreach (PropertiesBase library in source)
            {
                Add(library);
            }
        }

        private OpeningLibraryCollection(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataIn(this, info, context);
        }

        public override void InitializeDefaultValues()
        {
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
    }

    /// <summary>
    /// The opening libraries in the grid; its type names the library among the job's settings.
    /// </summary>
    public class DisplayOpeningLibraryCollection : DisplayPropertiesBase
    {
        private readonly OpeningLibraryCollection containedProperties;

        public DisplayOpeningLibraryCollection()
            : this(new OpeningLibraryCollection())
        {
        }

        public DisplayOpeningLibraryCollection(OpeningLibraryCollection properties)
        {
            containedProperties = properties;
        }

        [Browsable(false)]
        public override string DisplayPropertyName
        {
            get { return GetType().Name; }
        }

        [Browsable(false)]
        public override string DisplayPropertyTypeName
        {
            get { return GetType().Name; }
        }

        public override PropertiesBase GetBaseProperties()
        {
            return containedProperties;
        }
    }
}
