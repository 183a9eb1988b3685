/*
 * Path-to-bool callback that include file managers receive through
 * SetClientFileValidationDelegate.
 */
using System;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
  public delegate bool CheckFileExistsAtClient(System.String path);
}
