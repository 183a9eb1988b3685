namespace LormeNix.Reporting.ViewModel.Composer
{
    using System;
    using System.ComponentModel;
    using System.Windows.Input;

    using LormeNix.Reporting.ComposerModel.Document;

    /// <summary>
    /// Defines the minimum set of properties and methods that
    /// Composer Property View Models must implement.
    /// </summary>
    internal interface IComposerProperty : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the item that owns the client property.
        /// </summary>
        ComposerItem Source { get; }

        /// <summary>
        /// Gets the underlying property's name.
        /// Used for foward referencing.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the View Model's Property Type.
        /// Data will be track as this type.
        /// </summary>
        Type PropertyType { get; }

        /// <summary>
        /// Gets or sets the view's Raw/Base Value.
        /// </summary>
        object RawValue { get; set; }

        /// <summary>
        /// Gets or sets the Property's visible version.
        /// Usually the display value undergoes
        /// processing.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Gets the source property's Display Name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// Gets the source property's Display Description.
        /// </summary>
        string DisplayDescription { get; }

        /// <summary>
        /// Gets the Property's Editor command.
        /// </summary>
        ICommand EditorCommand { get; }

        /// <summary>
        /// Gets a value indicating whether the property is
        /// read-only.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Gets the property TypeConverter.
        /// </summary>
        TypeConverter Converter { get; }

        /// <summary>
        /// Disconnects/releases the underlying property.
        /// Stops IsDirty updates from the source.
        /// </summary>
        void DisconnectFromProperty();
    }
}
