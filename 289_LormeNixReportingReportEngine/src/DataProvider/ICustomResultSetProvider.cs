/*
 * Names custom categories; ConfigureCustomResultSets takes a category and current result set name
 * and outputs the selected one.
 */
using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
  public interface ICustomResultSetProvider
  {
    List<String> GetCustomCategoryNames();
    Boolean ConfigureCustomResultSets(String categoryName, String currentResultSetName, out String selectedResultSetName);
  }
}
