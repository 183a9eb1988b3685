using System;

namespace Daldaren.Materials
    {
    /// <summary>
    /// ComboBoxItem represents an item of pair value in ComboBox
    /// </summary>
    public class ComboBoxItem
        {
        /// <summary>
        /// A visible string of an item useful in the case of multiple service
        /// </summary>
        public string NameAndApp;

        /// <summary>
        /// A visible string of an item
        /// </summary>
        public string Name;

        /// <summary>
        /// Data of an item
        /// </summary>
        public Object ItemData;

        /// <summary>
        /// Extra Data of an item
        /// </summary>
        public Object ExtraData;

        /// <summary>
        /// Init a ComboBoxItem
        /// </summary>
        public ComboBoxItem()
            {
            }

        /// <summary>
        /// Init a ComboBoxItem with a ComboBoxItem
        /// </summary>
        /// <param name="src">the item to copy</param>
        public ComboBoxItem(ComboBoxItem src)
            : this(src.NameAndApp, src.Name, src.ItemData, src.ExtraData)
            {
            }

        /// <summary>
        /// Init a ComboBoxItem with strings and data objects
        /// </summary>
        /// <param name="nameAndApp">a visible string of an item combined with the application</param>
        /// <param name="name">a visible string of an item</param>
        /// <param name="data">data</param>
        /// <param name="extradata">extra data</param>
        public ComboBoxItem(string nameAndApp, string name, Object data, Object extradata)
            {
            // Both objects are stored by reference, so a copy made with the copy constructor
            // shares ItemData and ExtraData with its source.
            NameAndApp = nameAndApp;
            Name = name;
            ItemData = data;
            ExtraData = extradata;
            }

        /// <summary>
        /// Get the string value
        /// </summary>
        /// <returns>A visible string of an item combined with Name and App</returns>
        public override string ToString()
            {
            // Only null falls back to Name; an empty NameAndApp is returned as is and shows a
            // blank entry in the list.
            if (NameAndApp == null)
                {
                return Name;
                }

            return NameAndApp;
            }
        }
    }
