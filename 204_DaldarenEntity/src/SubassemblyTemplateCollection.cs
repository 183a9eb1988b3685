using System;
using System.Collections;
using System.Linq;
using Daldaren.Serialization;
using System.Runtime.Serialization;
using Daldaren.Shared.DisplayProperties;
using Daldaren.Interfaces;
using Daldaren.ServiceInterfaces;
using LormeNix.DisplayProperties;

namespace Daldaren.Entity
{
    /// <summary>
    /// Collection of SubassemblyTemplate entities.
    /// </summary>
    [Serializable()]
    public class SubassemblyTemplateCollection : CollectionBase, IPersist, ISerializable, ISubassemblyLibraryCollectionProperties
    {
        #region Constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        private SubassemblyTemplateCollection()
        {
        }

        /// <summary>
        /// Builds the display group for every template; Selected status marks the group as
        /// selected, and only Normal status renders preview images.
        /// </summary>
        private DisplaySubassemblyTemplateGroup GetAllProperties(SubassemblyTemplatePropsStatus status)
        {
            DisplaySubassemblyTemplateGroup templatesGroup = new DisplaySubassemblyTemplateGroup(status == SubassemblyTemplatePropsStatus.Selected);
            foreach (SubassemblyTemplate template in this)
            {
                // Resets the back-reference before building the display properties, which are read
                // from template.Properties.
                template.Properties.SubassemblyTemplate = template;
                DisplaySubassemblyTemplateProperties templates = new DisplaySubassemblyTemplateProperties(template.Properties, status);
                templates.ID = template.ID;
                templatesGroup.Add(templates);

                // Image primitives are gathered only for Normal status, so other statuses skip the
                // drawing cost.
                if (status == SubassemblyTemplatePropsStatus.Normal)
                {
                    ImagePrimitiveCollection tempImageCollection = new ImagePrimitiveCollection();
                    template.GetImagePrimitives(tempImageCollection);
                    templates.SetDrawingBuffer(tempImageCollection);
                }
            }
            return templatesGroup;
        }

        /// <summary>
        /// Constructor used for serialization and cloning.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Serialization context.</param>
        private SubassemblyTemplateCollection(SerializationInfo info, StreamingContext context)
        {
            // Field restore is left to SerializeHelper; it must match what GetObjectData writes
            // through DataOut.
            SerializeHelper.DataIn(this, info, context);
        }
        /// <summary>
        /// Get object data for serialization.
        /// </summary>
        /// <param name="info">Serialization information.</param>
        /// <param name="context">Serialization context.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializeHelper.DataOut(this, info, context);
        }
        #endregion

        /// <summary>
        /// Get all properties for the template collection.
        /// </summary>
        public IDisplayProperties LibraryCollectionProperties 
        { 
            get { return GetAllProperties(SubassemblyTemplatePropsStatus.Normal); }
            set { throw new Exception("Program error - SubassemblyTemplateCollection is obsolete - why are the properties being set?"); }
        }

        /// <summary>
        /// Make a copy of the props of the collection.
        /// </summary>
        /// <param name="props">The set of props to copy.</param>
        /// <returns>Returns the copy of the props.</returns>
        public IDisplayProperties CreateCopy(IDisplayProperties props) 
        { 
            throw new Exception("Program error - SubassemblyTemplateCollection is obsolete - why is CreateCopy being called?");
        }

        /// <summary>
        /// Set the collection properties of the template collection from the collection inside the props.
        /// </summary>
        /// <param name="propsToSet">The properties with the collection to set.</param>
        public void SetCollectionFromProperties(PropertiesBase propsToSet) { }
    }
}
