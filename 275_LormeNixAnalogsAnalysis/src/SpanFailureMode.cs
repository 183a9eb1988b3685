/*
 * Bit flags for kinds of span failure that combine with bitwise OR, for example FAIL_SPAN |
 * HORZ_SPAN gives 0x3, while NO_FAIL means no bit is set.
 */
using System;


namespace LormeNix.Analogs.Analysis
{
  [Flags]
  public enum SpanFailureMode
  {
     NO_FAIL            =0x00000000
    ,FAIL_SPAN          =0x00000001
    ,HORZ_SPAN          =0x00000002
    ,VERT_REL_SPAN      =0x00000004
    ,VERT_ABS_SPAN      =0x00000008
    ,VERT_REL_PANEL     =0x00000010
    ,PANEL_ABS_PANEL    =0x00000020
  } 

}
