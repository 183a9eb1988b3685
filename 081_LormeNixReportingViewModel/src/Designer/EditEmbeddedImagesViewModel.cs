using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.ComponentModel;
using StandardValuesCollection = System.ComponentModel.TypeConverter.StandardValuesCollection;
using System.Linq;
using System.Windows.Input;
using System.IO;

using DataProviders = LormeNix.Reporting.BusinessEntities.DataProviders;

using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.BusinessEntities.ReportDefinitions;
using LormeNix.Foundation.Validation;

using LormeNix.Reporting.Helper;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.View.Designer;
using ReportEngine = LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.ViewModel;
using LormeNix.Reporting.ViewModel.Commands;
using Microsoft.Win32;

namespace LormeNix.Reporting.ViewModel.Designer
{
    /// <summary>
    /// This class is the ViewModel design time support of the EditEmbeddedImages dialog.
    /// </summary>
    internal class EditEmbeddedImagesViewModel : BaseViewModel<ReportDefinition>
    {
        private DesignReport _report;
        private ObservableCollection<DesignEmbeddedImage> _images;
        private DesignEmbeddedImage _currentImage;
        private StandardValuesCollection _mimeTypes;

        #region Parameters

        /// <summary>
        /// Gets or sets the currently selected image.
        /// </summary>
        public DesignEmbeddedImage CurrentImage
        {
            get
            {
                return _currentImage;
            }
            set
            {
                if (_currentImage != value)
                {
                    _currentImage = value;

                    OnNonEntityPropertyChanged("CurrentImage");
                    OnNonEntityPropertyChanged("IsImageSelected");
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates whether or not one of the available images are currently selected.
        /// </summary>
        public bool IsImageSelected
        {
            get
            {
                return (CurrentImage != null);
            }
        }

        /// <summary>
        /// Gets the collection of all the images.
        /// </summary>
        public ObservableCollection<DesignEmbeddedImage> Images
        {
            get
            {
                return _images;
            }
        }

        /// <summary>
        /// Gets the report for which the embedded images are being manipulated.
        /// </summary>
        public DesignReport Report
        {
            get
            {
                return _report;
            }
        }

        /// <summary>
        /// Gets the standard values collection of known image mime types.
        /// </summary>
        public StandardValuesCollection FixedMimeTypes
        {
            get
            {
                return _mimeTypes;
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Gets the command to add an image to the embedded images collection of the report.
        /// </summary>
        public ICommand AddImageCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the command to delete the selected image from the embedded images collection of the report.
        /// </summary>
        public ICommand DeleteImageCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the command to apply the changes to the embedded images of the report and to close the dialog.
        /// </summary>
        public ICommand OkCommand
        {
            get;
            private set;
        }
        #endregion
        /// <summary>
        /// Intializes a new instance of the EditEmbeddedImagesViewModel to edit the embedded images for a specified report.
        /// </summary>
        /// <param name="report">The report whose embedded images are to be edited.</param>
        public EditEmbeddedImagesViewModel(DesignReport report) : base(report.ReportEntity, EditMode.Edit)
        {
            _report = report;
            // Images are cloned, so edits and deletions affect only the dialog's copies until
            // ProcessOk passes them to UpdateEmbeddedImages.
            _images = new ObservableCollection<DesignEmbeddedImage>();

            ImageMIMETypeConverter mimeConverter = new ImageMIMETypeConverter();
            // The converter is called with a null context.
            _mimeTypes = mimeConverter.GetStandardValues( null );

            foreach (DesignEmbeddedImage image in report.EmbeddedImages)
            {
                DesignEmbeddedImage imageView = image.Clone() as DesignEmbeddedImage;

                _images.Add(imageView);
            }

            // The first image is preselected so that the details pane has content; an empty report
            // starts with no selection, and Delete stays disabled.
            if (_images.Count > 0)
            {
                CurrentImage = _images[0];
            }

            AddImageCommand = new DelegateCommand(AddImage);
            DeleteImageCommand = new DelegateCommand(DeleteImage, CanDeleteImage);
            OkCommand = new DelegateCommand(ProcessOk);
        }

        /// <summary>
        /// Validates the edited embedded images.
        /// </summary>
        public override void Validate()
        {
            //
            //Validate the image collection
            //
            Errors.Clear();
            List<BrokenRule> rules = Validation();
            if (rules != null && rules.Count > 0)
            {
                Errors.AddRange(rules.ToArray());
            }
        }

        /// <summary>
        /// Checks whether the dialog can be closed; cancelling always closes it.
        /// </summary>
        public override bool CanClose(bool closeResult)
        {
            //
            //Cancel
            //
            if (!closeResult)
                return true;

            return base.CanClose(closeResult);
        }

        /// <summary>
        /// Add a new image to the collection of embedded images for this report
        /// </summary>
        /// <param name="parameter">unused</param>
        private void AddImage(object parameter)
        {
            string filename;

            OpenFileDialog dialog = new OpenFileDialog();

            dialog.RestoreDirectory = true;
            dialog.InitialDirectory = PathHelper.CheckInitialDirectory(ReportDesignerSettings.Instance.PreviousSharedImageSelectionPath, PathHelper.PicturesFolder);
            dialog.CheckFileExists = true;
            dialog.Filter = ReportingResourceHelper.GetResourceString("DesignerModel_EmbeddedImage_FileFilter");

            if (dialog.ShowDialog(WindowHelper.GetActiveWindow()) == true)
            {
                filename = dialog.FileName;

                // The folder is remembered even if reading the file fails below.
                ReportDesignerSettings.Instance.PreviousSharedImageSelectionPath = System.IO.Path.GetDirectoryName(filename);

                byte[] imageData = null;
                string mimeType = string.Empty;

                try
                {
                    using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                    {
                        imageData = new byte[fs.Length];
                        // A single Read is assumed to fill the buffer. The length is cast to int,
                        // so the file must be under 2 GB.
                        fs.Read(imageData, 0, (int)fs.Length);
                    }
                    mimeType = DesignerUtility.ImageMimeTypeFromFilename(filename);
                }
                catch (Exception ex)
                {
                    // Any read or MIME lookup failure is traced and shown to the user, and no image is added.
                    // Because the MIME lookup runs after the read, a failure there also discards
                    // the data.
                    imageData = null;
                    Trace.WriteLine(ex.Message);
                    this.ShowExceptionMessage(ex);
                }

                if (imageData != null)
                {
                    HashSet<string> definedNames = new HashSet<string>();
                    foreach (DesignEmbeddedImage image in Images)
                    {
                        // Names are compared after lowercasing and trimming, in the same way as
                        // Validation does.
                        definedNames.Add(image.Name.ToLowerInvariant().Trim());
                    }

                    // The proposed name is lowercased, so "Logo.PNG" becomes "logo".
                    string imageName = Path.GetFileNameWithoutExtension(filename).ToLowerInvariant().Trim();

                    // On a clash the file name is dropped entirely, and the resource prefix with
                    // the first free number from 1 upward is used instead (for example the prefix
                    // plus "1", then the prefix plus "2").
                    if (definedNames.Contains(imageName))
                    {
                        int suffix = 0;
                        string defaultPrefixName = ReportingResourceHelper.GetResourceString("DesignerModel_EmbeddedImage_DefaultName");
                        do
                        {
                            ++suffix;
                            imageName = string.Format("{0}{1}", defaultPrefixName, suffix);
                        }
                        while (definedNames.Contains(imageName.ToLowerInvariant().Trim()));
                    }
                    DesignEmbeddedImage newImage = Report.CreateEmbeddedImage(imageName, imageData);
                    // If no MIME type is found, the image keeps whatever CreateEmbeddedImage set.
                    // Validation then flags it if that is empty.
                    if (!string.IsNullOrEmpty(mimeType))
                    {
                        newImage.MIMEType = mimeType;
                    }
                    Images.Add(newImage);
                    CurrentImage = newImage;
                }
            }
        }

        /// <summary>
        /// Gets a value that indicates whether or not the selecte image may be deleted from the embedded images collection.
        /// </summary>
        /// <param name="parameter">unused</param>
        /// <returns>False if no image is currently selected, otherwise true.</returns>
        private bool CanDeleteImage(object parameter)
        {
            return (CurrentImage != null);
        }
        
        /// <summary>
        /// Deletes the selected image from the collection.
        /// </summary>
        /// <param name="parameter">unused</param>
        private void DeleteImage(object parameter)
        {
            if (CurrentImage != null)
            {
                // The selection reference is not cleared here.
                Images.Remove(CurrentImage);
            }
        }

        /// <summary>
        /// Performs the Ok command which first validates the images, and in the absence of validation errors
        /// it applies the changes and closes the dialog.
        /// </summary>
        /// <param name="parameter">unused</param>
        private void ProcessOk(object parameter)
        {
            Validate();
            // Commit happens only with no broken rules; UpdateEmbeddedImages receives the whole
            // edited list.
            if (Errors == null || Errors.Count < 1)
            {
                Report.UpdateEmbeddedImages(Images);
                Close(true);
            }
        }

        /// <summary>
        /// Iterates through the collection of images and verifies their validity.
        /// If any of them are not valid, a broken rule is generated.
        /// </summary>
        /// <returns>A list of 'null or empty', duplicate or missing name and missing mime-type broken rules; empty if no rules are broken.</returns>
        private List<BrokenRule> Validation()
        {
            //
            //Keep track fo the first image in the collection which is invalid
            //
            DesignEmbeddedImage invalidImage = null;
            List<BrokenRule> message = new List<BrokenRule>();
            HashSet<string> names = new HashSet<string>();

            //
            //For each image in the collection of images, ensure that it has an associated
            //name and mime-type. They must not be 'null' or 'empty'.
            //
            foreach (DesignEmbeddedImage image in _images)
            {
                // Name is dereferenced directly, so a null name throws instead of reporting a
                // rule. A whitespace-only name trims to empty and is reported as invalid.
                string name = image.Name.ToLowerInvariant().Trim();

                //
                //Name must be valid and must not be a duplicate of any other names
                //
                if (string.IsNullOrEmpty(name))
                {
                    message.Add(new BrokenRule(Entity,
                        "Name",
                        ReportingResourceHelper.GetResourceString("DesignerModel_Error_InvalidEmbeddedImageName")));
                    if (invalidImage == null)
                    {
                        invalidImage = image;
                    }
                }
                else if (names.Contains(name))
                {
                    message.Add(new BrokenRule(Entity,
                        "Name",
                        String.Format(ReportingResourceHelper.GetResourceString("DesignerModel_Error_DuplicateEmbeddedImageName"), image.Name)));
                    if (invalidImage == null)
                    {
                        invalidImage = image;
                    }
                }
                else
                {
                    names.Add(name);
                }

                //
                //Each image should have an associated mime-type
                //
                if (string.IsNullOrEmpty(image.MIMEType))
                {
                    message.Add(new BrokenRule(Entity,
                        "MIMEType",
                        String.Format(ReportingResourceHelper.GetResourceString("DesignerModel_Error_EmbeddedImageNoMimeType"), image.Name)));
                    if (invalidImage == null)
                    {
                        invalidImage = image;
                    }
                }
            }

            //
            //If any images are invalid, make the first one the current selection
            //
            if (invalidImage != null)
            {
                CurrentImage = invalidImage;
            }

            return message;
        }
    }
}
