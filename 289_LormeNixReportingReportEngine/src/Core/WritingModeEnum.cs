/*
 * Text writing mode: left-to-right then top-to-bottom, top-to-bottom then right-to-left, or
 * Inherited.
 */
namespace LormeNix.Reporting.ReportEngine.Core
{
  public enum WritingModeEnum
  {
      lr_tb = 0,
      tb_rl,
      Inherited
  }
}
