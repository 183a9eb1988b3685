/*
 * Property grid value that wraps a set of hanger sort categories and is wired to the modal sort
 * editor and to the converter that renders its text.
 */
using Daldaren.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms.Design;
using UIAutoTypeEditorAttribute = LormeNix.DisplayProperties.UIAutoTypeEditor;

namespace Daldaren.Shared.Properties.Hangers.HangerDesignSorting
{
  [Editor(typeof(HangerDesignsSortCriteriaEditor), typeof(System.Drawing.Design.UITypeEditor))]
  [UIAutoTypeEditor(true)]
  [TypeConverter(typeof(HangerDesignSortCriteriaEditorConverter))]
  [Serializable]
  public class HangerDesignsSortCriteriaPicker
  {
    private HangerDesignListSortCategorys _selectedCategorys;
    public HangerDesignsSortCriteriaPicker(HangerDesignListSortCategorys selectedCategorys)
    {
      // Copying through the copy constructor detaches the picker from the caller's object and
      // fills in defaults for any missing criteria.
      _selectedCategorys = new HangerDesignListSortCategorys(selectedCategorys);
    }

    public HangerDesignListSortCategorys SelectedCategorys => _selectedCategorys;
    public List<HangerDesignCriteriaSubCategoryPair> SortedOptions => _selectedCategorys.SortedCategorys;
   
  }
}
