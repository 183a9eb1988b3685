/*
 * Filters stacking data by bundle entity name. The configuration holds a mode text, the delimiter,
 * then a comma-separated list of names; it is built by ConfigureBundleViewModel and read back by
 * IsValid. A part passes when its entity name starts with, contains, or equals any listed name,
 * depending on the mode, with case ignored. Any failure while reading the configuration or testing
 * the part is turned into one exception with a localized message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataCollation;
using LormeNix.Reporting.ReportEngine.DataContext;

using Daldaren.ServiceInterfaces;
using Daldaren.ServiceInterfaces.Stacking;
using LormeNix.Reporting.Panel.OfsDataProvide.ViewModel;
using LormeNix.Reporting.Panel.OfsDataProvide.View;


namespace LormeNix.Structure.Reporting.OfsDataProvider.Filters
{
  using ReportingStrings = LormeNix.Structure.Reporting.OfsDataProvider.ReportingStrings.ReportStrings;
  public class BundleFilter : DataFilter
  {
    /// <summary>
    /// Hands the stored string to ConfigureBundleViewModel and returns its Value on OK, so the
    /// format IsValid expects is produced by that view model.
    /// </summary>
    public override string EditConfiguration(Window ownerWindow, string currentConfiguration)
    {
      ConfigureBundleViewModel viewModel = new ConfigureBundleViewModel(currentConfiguration);
      ConfigureBundleView configureWindow = new ConfigureBundleView();
      WindowHelper.MakeDialogWindow(configureWindow);

      configureWindow.DataContext = viewModel;

      if (true == configureWindow.ShowDialog())
      {
        currentConfiguration = viewModel.Value;
      }

      return currentConfiguration;
    }

    /// <summary>
    /// Unlike the base filters in this set, this filter passes the Or relationship to DataFilter
    /// and works on Stacking context data.
    /// </summary>
    public BundleFilter() :
      base(new Guid("4182e939-6133-4e33-8e8d-833799808686"),
        ReportingStrings.Text(ReportingStrings.ID.Reports_BundleFilter_Command_Name),
        DataContextType.Stacking,
        DataFilterRelationship.Or,
        true)
    {
      ;
    }

    public override bool IsValid(DataContextPart item, string configuredValue)
    {
      bool valid = false;
      try
      {
        ArrayList values = new ArrayList();
        // Splits on each character of the delimiter rather than on the delimiter as a whole,
        // dropping empty pieces; a configuration of mode, delimiter, "ab,cd" gives values [mode,
        // "ab,cd"].
        values.AddRange(configuredValue.Split(OfsContextManager.ConfigurationDelimiter.ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

        ArrayList subvalues = new ArrayList();
        // The second piece is split on commas, so the example gives subvalues ["ab", "cd"]; a
        // configuration with fewer than two pieces fails here and lands in the catch below.
        subvalues.AddRange(values[1].ToString().Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));

        // Data that is not a bundle is never valid.
        if (item.ApplicationData is IBundleEx)
        {
          string entityName = (item.ApplicationData as IBundleEx).EntityName;
          foreach (string subvalue in subvalues)
          {
            // The mode is compared with the localized command text, so a configuration saved under
            // another language matches neither mode and falls to the exact-match branch.
            if (values[0].ToString() == ReportingStrings.Text(ReportingStrings.ID.Reports_BundleFilter_Command_StartsWith))
            {
              if( entityName.StartsWith(subvalue, StringComparison.CurrentCultureIgnoreCase))
              {
                valid = true;
                break;
              }
            }
            else
            {
              if (values[0].ToString() == ReportingStrings.Text(ReportingStrings.ID.Reports_BundleFilter_Command_Contains))
              {
                // Both sides are lowered with the current culture before the substring test,
                // making it case-insensitive.
                if (entityName.ToLower().Contains(subvalue.ToLower()))
                {
                  valid = true;
                  break;
                }
              }
              else
              {
                // Any mode text other than the two named ones means a case-insensitive whole-name
                // match.
                if (entityName.Equals(subvalue, StringComparison.CurrentCultureIgnoreCase))
                {
                  valid = true;
                  break;
                }
              }
            }
          }
        }
      }
      catch
      {
        // The original exception and its details are discarded; callers see only this localized
        // message.
        throw new Exception(ReportingStrings.Text(ReportingStrings.ID.Reports_BundleFilter_Command_Exception));
      }

      return valid;
    }
  }
}
