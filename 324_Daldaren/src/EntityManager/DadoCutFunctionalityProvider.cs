using System;
using System.Collections.Generic;

using Daldaren.Shared.DrawingPrimitives;
using Daldaren.Utilities;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Container class for functionality defined as part of DadoCut
    /// </summary>
    internal sealed class DadoCutFunctionalityProvider
    {
        #region Member Variables 
        /// <summary>
        /// Every map is keyed by primitive instance, so a lookup only succeeds for the exact object
        /// that was added here.
        /// </summary>
        private PrimitiveBuffer _drawingPrimitives;
        private Dictionary<PolyLine, DadoCutInputHandler> _inputItemToInputHandlerMap;
        private Dictionary<PolyLine, DadoCutEditHandler> _editItemToEditHandlerMap;
        private Dictionary<FileImage, DadoCutDeleteHandler> _editItemToDeleteHandlerMap;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor managing the initialization of class
        /// </summary>
        public DadoCutFunctionalityProvider()
        {
            _drawingPrimitives = new PrimitiveBuffer();
            _inputItemToInputHandlerMap = new Dictionary<PolyLine, DadoCutInputHandler>();
            _editItemToEditHandlerMap = new Dictionary<PolyLine, DadoCutEditHandler>();
            _editItemToDeleteHandlerMap = new Dictionary<FileImage, DadoCutDeleteHandler>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the DrawingPrimitives in the functionality provider
        /// </summary>
        internal PrimitiveBuffer DrawingPrimitives
        {
            get
            {
                return _drawingPrimitives;
            }
        }
        #endregion

        #region Internal Interface
        /// <summary>
        /// Combine the contents of multiple functionality providers into one
        /// </summary>
        /// <param name="providers">List of providers</param>
        internal static DadoCutFunctionalityProvider Combine(List<DadoCutFunctionalityProvider> providers)
        {
            DadoCutFunctionalityProvider product = new DadoCutFunctionalityProvider();

            // For each provider in the list
            foreach (DadoCutFunctionalityProvider provider in providers)
            {
                // Combine all information
                product._drawingPrimitives.AddRange(provider._drawingPrimitives);
                product._editItemToEditHandlerMap.AddDictionary(provider._editItemToEditHandlerMap);
                product._editItemToDeleteHandlerMap.AddDictionary(provider._editItemToDeleteHandlerMap);
                product._inputItemToInputHandlerMap.AddDictionary(provider._inputItemToInputHandlerMap);
            }

            // Return product
            return product;
        }

        /// <summary>
        /// Add an input handler to the functionality provider
        /// </summary>
        /// <param name="inputHandler">Input handler to add</param>
        internal void AddInputHandler(PolyLine primitive, DadoCutInputHandler inputHandler)
        {
            // Dictionary.Add throws if this primitive is already registered.
            _inputItemToInputHandlerMap.Add(primitive, inputHandler);
        }

        /// <summary>
        /// Add an edit handler to the functionality provider
        /// </summary>
        /// <param name="editHandler">Edit handler to add</param>
        internal void AddEditHandler(PolyLine primitive, DadoCutEditHandler editHandler)
        {
            _editItemToEditHandlerMap.Add(primitive, editHandler);
        }

        /// <summary>
        /// Registers the icon that deletes the cut. Adding the same image twice throws.
        /// </summary>
        internal void AddDeleteHandler(FileImage primitive, DadoCutDeleteHandler deleteHandler)
        {
            _editItemToDeleteHandlerMap.Add(primitive, deleteHandler);
        }

        /// <summary>
        /// Get an input handler of the functionality provider
        /// </summary>
        /// <param name="primitive">Drawing primitive</param>
        /// <param name="inputHandler">OUT Input handler</param>
        /// <returns>True if successful, False otherwise</returns>
        internal Boolean GetInputHandler(Primitive primitive, out DadoCutInputHandler inputHandler)
        {
            inputHandler = null;

            PolyLine line = primitive as PolyLine;
            if (line != null && _inputItemToInputHandlerMap.TryGetValue(line, out inputHandler))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets an edit handler of the functionality provider
        /// </summary>
        /// <param name="primitive">Drawing primitive</param>
        /// <param name="editHandler">OUT edit handler</param>
        /// <returns>True if successful, False otherwise</returns>
        internal Boolean GetEditHandler(Primitive primitive, out DadoCutEditHandler editHandler)
        {
            editHandler = null;

            PolyLine line = primitive as PolyLine;
            if (line != null && _editItemToEditHandlerMap.TryGetValue(line, out editHandler))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the delete handler of the functionality provider
        /// </summary>
        /// <param name="primitive">Drawing Primitive</param>
        /// <param name="deleteHandler">The delete handler gotten</param>
        /// <returns>Whether it was successfully obtained or not</returns>
        internal bool GetDeleteHandler(Primitive primitive, out DadoCutDeleteHandler deleteHandler)
        {
            deleteHandler = null;

            FileImage image = primitive as FileImage;
            if(image != null && _editItemToDeleteHandlerMap.TryGetValue(image, out deleteHandler))
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}
