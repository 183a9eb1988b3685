/*
 * Turns a joint number into a label: letter codes A to ZZ for 1 to 702, "**" outside that range,
 * or else the plain number.
 */
using System;
using LormeNix.Defaults;
using LormeNix.Persistence.Utilities;

namespace LormeNix.Analogs.Analysis
{
  public static class JointLabelConversionUtils
  {
    public static string GetJointLabel(int jointID, JointLabelOptions labelOption)
    {
      string str = "";
      if (labelOption == JointLabelOptions.Letters)
      {
        if (jointID > 0 && jointID < 703)
        {
          string str1 = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
          int index1 = jointID / 26;
          int index2 = jointID % 26;
          // Exact multiples of 26 end in Z: 52 gives 2 and 0, which are adjusted to 1 and 26, so
          // "AZ"; likewise 702 gives "ZZ".
          if (index2 == 0)
          {
            index2 = 26;
            --index1;
          }
          str = index1 == 0 ? Convert.ToString(str1[index2 - 1]) : Convert.ToString(str1[index1 - 1]) + Convert.ToString(str1[index2 - 1]);
        }
        else
          str = "**";
      }
      else
        str = jointID.ToString();
      return str;
    }
  }
}
