/*
 * Compares an edited list of standard notes with the original list to build add, modify and delete
 * change records. It also validates the edited list and saves the changes through the
 * standard-note manager. Notes are paired by ManagerBCHelper.HasSameIdentity, and GetChanges
 * builds the records using the shared entity cache. Each list comparison loops over both lists, so
 * the cost grows with the product of their sizes.
 */
using LormeNix.Common.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.Common.BusinessManagers.InquiriesQuotesOrders;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Validation;
using LormeNix.Infrastructure.Entity;
using LormeNix.Infrastructure.ManagerBC;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Common.UI.UserControls.Services
{
  public sealed class StandardNotesService
  {
    public ResultInfo UpdateChanges(EntityCollection<StandardNote> modifiedList, EntityCollection<StandardNote> originalList)
    {
      ResultInfo result = ResultInfo.ValidResult;

      IEnumerable<ChangedEntity> changes = GetAllStandardNoteChanges(modifiedList, originalList);
      if (changes != null && changes.Any())
      {
        // The manager is looked up by the type name; if none is mapped or it is another type,
        // nothing is saved and the valid result is returned.
        var managerBc = ManagerBCMapper.Instance.GetManagerBC(typeof(StandardNote).Name) as StandardNoteManagerBC;
        if (managerBc != null)
        {
          result = new ResultInfo(managerBc.UpdateChanges(changes));
        }
      }

      return result;
    }

    /// <summary>
    /// Returns true on the first problem found: a null note, or a null Title, Category or Content,
    /// or a title that is blank or longer than 100 characters, or a duplicate title in the same
    /// category.
    /// </summary>
    public bool HasErrorsInStandardNotesList(EntityCollection<StandardNote> modifiedList)
    {
      bool hasError = false;

      foreach (var currentItem in modifiedList)
      {
        // Content is only checked for null here; its text is not validated.
        if (currentItem != null && currentItem.Title != null && currentItem.Category != null && currentItem.Content != null)
        {
          // Title is required.
          if (currentItem.Title.Length > 100 || currentItem.Title.Length == 0 || currentItem.Title.Trim().Length == 0)
          {
            hasError = true;
            break;
          }
          else
          {
            foreach (var standardNote in modifiedList)
            {
              if (standardNote != null && standardNote.Title != null && standardNote.Category != null)
              {
                // Titles match ignoring case and surrounding spaces, so "Invoice " and "invoice"
                // in the same category flag an error. Categories are compared with ==.
                if (!standardNote.Equals(currentItem) && string.Compare(standardNote.Title.Trim(), currentItem.Title.Trim(), true) == 0 && standardNote.Category == currentItem.Category)
                {
                  hasError = true;
                  break;
                }
                else
                {
                  continue;
                }
              }
              else
              {
                // Any other note with a null title or category also counts as an error; the inner
                // loop continues, but the outer loop stops right after.
                hasError = true;
              }
            }
          }
        }
        else
        {
          hasError = true;
        }

        if (hasError)
        {
          break;
        }
      }
      return hasError;
    }

    public  bool HasStandardNotesChanged(EntityCollection<StandardNote> modifiedList, EntityCollection<StandardNote> originalList)
    {
      // Builds the full change list only to test whether it is empty.
      if (GetAllStandardNoteChanges(modifiedList, originalList).ToArray().Length != 0)
      {
        return true;
      }
      return false;
    }

    public List<ChangedEntity> GetAllStandardNoteChanges(EntityCollection<StandardNote> modifiedList, EntityCollection<StandardNote> originalList)
    {
      // Records are ordered as modifications, then deletions, then additions.
      var changes = GetModifiedStandardNotes(modifiedList, originalList);
      changes.AddRange(GetDeleteStandardNotes(modifiedList, originalList));
      changes.AddRange(GetAddedStandardNotes(modifiedList, originalList));

      return changes;
    }

    public List<ChangedEntity> GetModifiedStandardNotes(EntityCollection<StandardNote> modifiedList, EntityCollection<StandardNote> originalList)
    {
      EntityCache<StandardNote> cache = EntityCacheFactory.Instance.GetCache<StandardNote>();

      var modified = new List<ChangedEntity>();
      foreach (StandardNote current in modifiedList)
      {
        // Each edited note is paired with the first original of the same identity, and whatever
        // records GetChanges returns for that pair are appended.
        foreach (StandardNote original in originalList)
        {
          if (ManagerBCHelper.HasSameIdentity(original, current))
          {
            var changes = ManagerBCHelper.GetChanges(original, current, cache);
            for (int i = 0; i < changes.Length; i++)
            {
              modified.Add(changes[i]);
            }
            break;
          }
        }
      }
      return modified;
    }

    public List<ChangedEntity> GetDeleteStandardNotes(EntityCollection<StandardNote> modifiedList, EntityCollection<StandardNote> originalList)
    {
      EntityCache<StandardNote> cache = EntityCacheFactory.Instance.GetCache<StandardNote>();

      var deleted = new List<ChangedEntity>();
      foreach (StandardNote original in originalList)
      {
        bool found = false;
        foreach (StandardNote current in modifiedList)
        {
          if (ManagerBCHelper.HasSameIdentity(current, original))
          {
            found = true;
            break;
          }
        }

        if (!found)
        {
          // An original with no edited counterpart is passed with a null current value to produce
          // its deletion records.
          var changes = ManagerBCHelper.GetChanges(original, null, cache);
          for (int i = 0; i < changes.Length; i++)
          {
            deleted.Add(changes[i]);
          }
        }
      }

      return deleted;
    }

    public List<ChangedEntity> GetAddedStandardNotes(EntityCollection<StandardNote> modifiedList, EntityCollection<StandardNote> originalList)
    {
      EntityCache<StandardNote> cache = EntityCacheFactory.Instance.GetCache<StandardNote>();

      var added = new List<ChangedEntity>();
      foreach (StandardNote current in modifiedList)
      {
        bool found = false;
        foreach (StandardNote original in originalList)
        {
          if (ManagerBCHelper.HasSameIdentity(current, original))
          {
            found = true;
            break;
          }
        }

        if (!found)
        {
          // An edited note with no original counterpart is passed with a null original value to
          // produce its addition records.
          var changes = ManagerBCHelper.GetChanges(null, current, cache);
          for (int i = 0; i < changes.Length; i++)
          {
            added.Add(changes[i]);
          }
        }
      }

      return added;
    }
  }
}
