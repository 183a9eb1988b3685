using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Daldaren.Shared;
using LormeNix.DisplayProperties;

// The library favourites (named lists of library items, per kind of library, from which managers
// make input commands), which no part declares: written from their callers (part 088's framing set
// commands and library favourites category, part 324's LibraryManager), with only what they use.
namespace Daldaren.ServiceInterfaces
{
    /// <summary>
    /// A named list of favourites of one library: its items, and lists nested in it.
    /// </summary>
    [Serializable]
    public class LibraryFavoritesList : PropertiesBase, ILibraryFavoritesComponent
    {
        public LibraryFavoritesList(string name)
        {
            InitializeDefaultValues();
            LibraryComponentName = name;
        }

        public override void InitializeDefaultValues()
        {
            LibraryComponentID = Guid.NewGuid();
            LibraryComponentValidViews = ViewType.eView2D;
            Components = new List<ILibraryFavoritesComponent>();
        }

        public string LibraryComponentName { get; set; }

        /// <summary>The list's own identity.</summary>
        public Guid LibraryComponentID { get; set; }

        public string LibraryComponentIconName { get; set; }

        public ViewType LibraryComponentValidViews { get; set; }

        /// <summary>The list's items and nested lists, in their order.</summary>
        public List<ILibraryFavoritesComponent> Components { get; set; }
    }

    /// <summary>
    /// One favourite: a library item, by its identity (the id its input command applies).
    /// </summary>
    [Serializable]
    public class LibraryFavoritesListItem : PropertiesBase, ILibraryFavoritesComponent
    {
        public LibraryFavoritesListItem(string name, Guid libraryItemID)
        {
            InitializeDefaultValues();
            LibraryComponentName = name;
            LibraryComponentID = libraryItemID;
        }

        public override void InitializeDefaultValues()
        {
            LibraryComponentValidViews = ViewType.eView2D;
        }

        public string LibraryComponentName { get; set; }

        /// <summary>The identity of the library item the favourite stands for.</summary>
        public Guid LibraryComponentID { get; set; }

        public string LibraryComponentIconName { get; set; }

        public ViewType LibraryComponentValidViews { get; set; }
    }

    /// <summary>
    /// The favourites lists of one kind of library (named by the library's display type).
    /// </summary>
    [Serializable]
    public class LibraryFavoritesCategory : PropertiesBase
    {
        public LibraryFavoritesCategory(Type libraryType)
        {
            InitializeDefaultValues();
            LibraryTypeName = libraryType?.FullName;
        }

        public override void InitializeDefaultValues()
        {
            Lists = new List<LibraryFavoritesList>();
        }

        public string LibraryTypeName { get; set; }

        public List<LibraryFavoritesList> Lists { get; set; }
    }

    /// <summary>
    /// The library favourites of an organization: one category per kind of library. The
    /// organization's library keeps it as the setting of this type.
    /// </summary>
    [Serializable]
    public class LibraryFavorites : PropertiesBase
    {
        public LibraryFavorites()
        {
            InitializeDefaultValues();
        }

        public override void InitializeDefaultValues()
        {
            Categories = new List<LibraryFavoritesCategory>();
        }

        public List<LibraryFavoritesCategory> Categories { get; set; }

        /// <summary>
        /// The category of the kind of library, or null when it has no favourites.
        /// </summary>
        public LibraryFavoritesCategory GetCategory(Type libraryType)
        {
            return Categories?.FirstOrDefault(category => category != null && category.LibraryTypeName == libraryType?.FullName);
        }

        /// <summary>
        /// The favourites lists that the library settings hold for the kind of library: a new,
        /// empty category when they hold none.
        /// </summary>
        public static LibraryFavoritesCategory GetCategory(LormeNix.Settings.ILibrarySettingsAccessor librarySettings, Type libraryType)
        {
            LibraryFavorites favorites = librarySettings?.GetLibrarySetting(typeof(LibraryFavorites)) as LibraryFavorites;
            return favorites?.GetCategory(libraryType) ?? new LibraryFavoritesCategory(libraryType);
        }
    }

    /// <summary>
    /// The favourites lists of one kind of library, in a grid (a manager shows them in place of
    /// the library's own collection).
    /// </summary>
    public class DisplayLibraryFavoritesCategory : DisplayPropertiesBase
    {
        private readonly LibraryFavoritesCategory category;

        public DisplayLibraryFavoritesCategory(LibraryFavoritesCategory category)
        {
            this.category = category;
        }

        public override PropertiesBase GetBaseProperties()
        {
            return category;
        }

        [Browsable(false)]
        public override string DisplayPropertyName => category?.LibraryTypeName ?? DisplayPropertyTypeName;

        [Browsable(false)]
        public override string DisplayPropertyTypeName => GetType().ToString();
    }
}
