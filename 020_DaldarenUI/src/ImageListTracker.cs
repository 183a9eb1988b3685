using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Daldaren.Shared.DrawingPrimitives;
using System.Windows.Forms;
using System.Drawing;

namespace Daldaren.UI
{
    //This class manages a list of images with their names
    //It stores the images in an image list
    //Note that the order in which names and images are added is important
    //The resulting imagelist is index-sensetive
    public class ImageListTracker
    {
        private static ImageListTracker singletonInstance;

        /// <summary>
        /// The first call creates the shared instance; every later call returns that same one.
        /// </summary>
        public static ImageListTracker Create()
        {
            if (singletonInstance == null)
                singletonInstance = new ImageListTracker();

            return singletonInstance;
        }

        StringCollection imageNames = new StringCollection();

        private ImageListTracker()
        {
            this.collection = new ImageList();
        }

        #region disposing

        //Track whether Dispose has been called
        bool disposed = false;

        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    if (collection != null)
                    {
                        collection.Dispose();
                        collection = null;
                    }
                }

                // Note that this is not thread safe.
                // Another thread could start disposing the object
                // after the managed resources are disposed,
                // but before the disposed flag is set to true.
                // If thread safety is necessary, it must be
                // implemented by the client.

            }
            disposed = true;
        }


        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~ImageListTracker()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        #endregion


        public void Add(string key, params string[] imageNames)
        {
            // The cast selects the IEnumerable overload; without it this call would resolve back
            // to the params overload.
            this.Add(key, (IEnumerable<string>)imageNames);
        }

        public void Add(string key, IEnumerable<string> imageNames)
        {
            if (key == null)
                return;

            // Skipping a name already present keeps each image in the list once, so every name
            // maps to a single index.
            if (this.imageNames.IndexOf(key) != -1) //do not add the same image to the ImageList twice
                return;

            Image img = Daldaren.UI.RuntimeResourceManager.GetImage(imageNames);

            if (img == null)
                return;

            // The name is recorded only after an image was found, so a null key, a duplicate or a
            // missing image leaves names and images aligned position for position.
            this.imageNames.Add(key);

            // Inside a BeginUpdate/EndUpdate batch the image is held back, but its name is already
            // listed, so IndexOf gives the index the image will have once EndUpdate appends the
            // batch in the same order.
            if (newImages == null)
                collection.Images.Add(img);
            else
                newImages.Add(img);
        }

        public string GetImageName(int index)
        {
            return imageNames[index];
        }

        public int IndexOf(string key)
        {
            return imageNames.IndexOf(key);
        }

        public ImageList ImagesCollection
        {
            get
            {
                return collection;
            }
        }

        public string ResolveImageName(GroupPrimitive primitive)
        {
            return this.ResolveImageName(primitive, IconModifiers.None);
        }

        internal string ResolveImageName(GroupPrimitive primitive, IconModifiers modifiers)
        {
            string iconName = primitive.IconImageName;

            if (String.IsNullOrEmpty(iconName))
                return null;

            //specialize icon image if modifiers are present, when specialization is required
            string[] imgModifiers = IconModifiersUtilities.GetImageNames(modifiers, IconModifierType.Specialization);
            // For example, icon "folder" with modifiers "a" and "b" becomes "folder_a_b"; with no
            // modifiers the plain icon name is registered.
            string specialized = iconName;
            if (imgModifiers.Length > 0)
            {
                //try to load and register with image list specialized icon
                foreach (string modifier in imgModifiers)
                    specialized += '_' + modifier;
            }

            if (this.IndexOf(specialized) == -1)
            {
                //need to specialize the list
                List<string> names = new List<string>(imgModifiers.Length + 1);
                // The base icon comes first and the modifiers follow in order, matching how the
                // composite name is joined.
                names.Add(iconName);
                names.AddRange(imgModifiers);
                this.Add(specialized, names);
            }

            // The name is returned even when no image could be loaded, in which case IndexOf on it
            // gives -1.
            return specialized;
        }

        private ImageList collection;

        [NonSerialized]
        private List<Image> newImages;

        internal void BeginUpdate()
        {
            // A second BeginUpdate keeps the pending images; one EndUpdate flushes everything
            // collected since the first.
            if (newImages == null)
                newImages = new List<Image>();
        }

        internal void EndUpdate()
        {
            if (newImages != null)
            {
                // Pending images are appended in a single call and the buffer is cleared, so later
                // Add calls go straight to the ImageList.
                if (newImages.Count > 0)
                    collection.Images.AddRange(newImages.ToArray());
                newImages = null;
            }
        }
    }
}
