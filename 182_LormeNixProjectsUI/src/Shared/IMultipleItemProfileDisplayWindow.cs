/*
 * Declares a window that shows several item images and can be shown, activated, closed, cleared or
 * refilled.
 */
using System;
using System.Collections.Generic;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.Projects.UI.Shared
{
    public interface IMultipleItemProfileDisplayWindow
    {
        void Show();
        void Close();
        bool Activate();
        event EventHandler Closed;
        void RemoveAllItems();
        /// <summary>
        /// Takes a new sequence of image decorators to replace the list that is displayed.
        /// </summary>
        void ResetDisplayedItemList(IEnumerable<IImageDecorator> itemImages);
    }
}
