using System; using LormeNix.Foundation.Core;
using LormeNix.Infrastructure.DAC;
using LormeNix.Infrastructure.Entity;
using System.Xml.Serialization;
using LormeNix.Foundation.Utilities.Runtime;

namespace LormeNix.Infrastructure.BC
{
    /// <summary>
    /// It provides the Get, Set and Delete methods of the stored images.
    /// </summary>
    [NonEntityBC]
    public class ImageDataBC : BaseNonEntityBC
    {
        #region Enum

        /// <summary>
        /// Types of functionality.
        /// </summary>
        public enum CustomFunction
        {
            /// <summary>
            /// The order of these members is the dispatch contract for non-entity calls.
            /// </summary>
            GetImage,
            SetImage,
            DeleteImage
        }

        #endregion Enum

        #region Data Members

        /// <summary>
        /// The member that used as a bridge to the DAC layer
        /// </summary>
        private ImageDataDAC _dac;

        #endregion Data Members

        #region Constructor

        public ImageDataBC()
        {
            // The DAC starts on the default context and is rebuilt whenever DataContext changes.
            ResetDAC();
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Set and get the data context
        /// </summary>
        public override IDataContext DataContext
        {
            set
            {
                base.DataContext = value;
                // Resetting after the base setter makes sure the DAC uses the new context. A null
                // value throws first and leaves the old DAC in place.
                ResetDAC();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// This method executes the custom functions.
        /// </summary>
        /// <param name="customFunction">Function Enum</param>
        /// <param name="parameters">Parameters of the Function</param>
        /// <returns>Result of the functional execution</returns>
        public override object ExecuteNonEntityBCMethod(Enum customFunction, params object[] parameters)
        {
            // Rejects a foreign enum before the cast below.
            ParameterVerifier.VerifyEnumType<CustomFunction>(customFunction);
            CustomFunction requestName = (CustomFunction)customFunction;
            object result = null;
            switch (requestName)
            {
                case CustomFunction.GetImage:
                    // GetImage takes one Guid. SetImage and DeleteImage each take one ImageData.
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, Guid>(requestName, parameters);
                    result = GetImage((Guid)parameters[0]);
                    break;
                case CustomFunction.SetImage:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, ImageData>(requestName, parameters);
                    SetImage((ImageData)parameters[0]);
                    break;
                case CustomFunction.DeleteImage:
                    ParameterVerifier.VerifyParametersEnum<CustomFunction, ImageData>(requestName, parameters);
                    DeleteImage((ImageData)parameters[0]);
                    break;
                default:
                    // Reached only for values that are not listed here.
                    ParameterVerifier.VerifyNotImplementedFunction(requestName, this);
                    break;
            }

            return result;
        }

        /// <summary>
        /// This method call the DAC layer to get the image from the Db
        /// </summary>
        /// <param name="imageIds">ids of the image</param>
        /// <returns>Image data</returns>
        private ImageData GetImage(Guid imageIds)
        {
            // A null return for an unknown id depends on ImageDataDAC.
            return _dac.GetImage(imageIds);
        }

        /// <summary>
        /// This method call the DAC layer to set the image from the Db
        /// </summary>
        /// <param name="images">An imagedata object holding an image as a byte array</param>
        private void SetImage(ImageData images)
        {
            _dac.SetImage(images);
        }

        /// <summary>
        /// This method call the DAC layer to delete the image from the Db
        /// </summary>
        /// <param name="imageData">An imagedata object holding an image as a byte array</param>
        private void DeleteImage(ImageData imageData)
        {
            _dac.DeleteImage(imageData);
        }

        /// <summary>
        /// Reset the DAC when DataContext is changed.
        /// </summary>
        private void ResetDAC()
        {
            _dac = new ImageDataDAC(this.DataContext);
        }

        #endregion Methods
    }
}
