/*
 * Holds a fixed lookup table that pairs each listed DALTATO_NAIL value with a Stirrup_E value and
 * attaches four float numbers to each pair. The outer class owns one public static list and the
 * nested NailCA class is the row type, so there is no other logic here: rows are built once when
 * the list initializer runs and other code reads the list directly. Rows are grouped by nail, one
 * group after another, and within a group by stirrup. The using static directive lets Stirrup_E be
 * written without its Stirrup prefix.
 */
using static NorreDex.Core.Models.Stirrup;
using GalraRen.Enums;
using System.Collections.Generic;

namespace NorreDex.Core.Algorithm
{
    /// <summary>
    /// Container class whose only job is to expose the nailsCA table and define its row type. It is
    /// internal, so the table and the nested row class can only be reached from code in the same
    /// assembly, even though both are declared public. It holds no instance state and no methods;
    /// everything is reached through the static field.
    /// </summary>
    internal class NailsCA
    {
        /// <summary>
        /// The table itself, filled by a collection initializer that runs once as part of the
        /// class's static initialization, before the field is first read. Every row passes 1, 0, 0
        /// for df, hf and sp; only spf varies, from 0.0 up to 1.0. For example, DYNABOLT_10_14 with
        /// MODEL_STIRRUP_12GA45 stores spf 0.878, and with MODEL_STIRRUP_14GA45 stores 0.93. A few
        /// nails appear in a single row, and some groups list stirrups others lack, such as 22GA45,
        /// 14GA52, 3GA52 or 3GA58, so not every nail and stirrup pair exists in the list.
        /// </summary>
        public static List<NailCA> nailsCA = new List<NailCA>()
        {
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.878f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,0.878f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,0.93f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,0.928f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,0.928f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_16GA55,1,0,0,0.93f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,0.922f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,0.91f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.DYNABOLT_10_14, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,0.903f),

            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.878f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,0.878f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,0.93f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,0.928f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,0.928f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_16GA55,1,0,0,0.93f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,0.922f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,0.91f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_10_18, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,0.903f),

            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.878f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,0.882f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,0.925f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,0.918f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,0.923f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_16GA55,1,0,0,0.921f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,0.911f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,0.897f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_22GA45,1,0,0,0.897f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_224MM, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,0.0f),

            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.878f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,0.882f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,0.925f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,0.918f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,0.923f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_16GA55,1,0,0,0.921f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,0.911f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,0.897f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_22GA45,1,0,0,0.897f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_CONCRETE_T30MM, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,0.0f),

            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.88f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,0.88f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.878f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,0.929f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_14GA52,1,0,0,0.933f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,0.923f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,0.927f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_16GA55,1,0,0,0.925f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,0.917f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_18GA52,1,0,0,0.917f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,0.91f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_3GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_3GA58,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_MSONRY_10_18, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,0.883f),

            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.88f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,0.88f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.878f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,0.929f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_14GA52,1,0,0,0.933f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,0.923f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,0.927f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_16GA55,1,0,0,0.925f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,0.917f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_18GA52,1,0,0,0.917f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,0.91f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_3GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_3GA58,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_T30MM_222MM, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,0.883f),

            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.88f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,0.88f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.878f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,0.929f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,0.923f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,0.927f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_16GA55,1,0,0,0.925f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,0.917f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,0.91f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_2, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,0.0f),

            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.88f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,0.88f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.878f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,0.929f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,0.923f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,0.927f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_16GA55,1,0,0,0.925f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,0.917f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,0.91f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.875f),
            new NailCA(DALTATO_NAIL.JXR50_6, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,0.0f),

            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_10, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,0.0f),

            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.0f),
            new NailCA(DALTATO_NAIL.CUT_12, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,0.0f),

            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.919f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.876f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,0.918f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,0.921f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.924f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.926f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,0.908f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,0.899f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,0.904f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,0.893f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,0.889f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.876f),
            new NailCA(DALTATO_NAIL.JHR20_10_16, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,0.0f),

            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_11GA52,1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_12GA45,1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_14GA45,1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_16GA45,1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_16GA52,1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_18GA45,1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_20GA45,1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,1.0f),
            new NailCA(DALTATO_NAIL.JHR20_10, Stirrup_E.MODEL_STIRRUP_NONE,1,0,0,1.0f),

            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL, Stirrup_E.MODEL_STIRRUP_14GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL, Stirrup_E.MODEL_STIRRUP_7GA45,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL, Stirrup_E.MODEL_STIRRUP_3GA45,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL, Stirrup_E.MODEL_STIRRUP_3GA52,1,0,0,0.72f),

            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL_2, Stirrup_E.MODEL_STIRRUP_14GA45, 1,0,0,0.72f),

            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL_1, Stirrup_E.MODEL_STIRRUP_14GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL_1, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL_1, Stirrup_E.MODEL_STIRRUP_7GA45,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL_1, Stirrup_E.MODEL_STIRRUP_3GA45,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL_1, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL_1, Stirrup_E.MODEL_STIRRUP_3GA52,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_14GA_STEEL_1, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.72f),

            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_12GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_12GA_STEEL, Stirrup_E.MODEL_STIRRUP_7GA45,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_12GA_STEEL, Stirrup_E.MODEL_STIRRUP_3GA45,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_12GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA52,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_12GA_STEEL, Stirrup_E.MODEL_STIRRUP_7GA52,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_12GA_STEEL, Stirrup_E.MODEL_STIRRUP_3GA52,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_12GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.72f),

            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_14GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_7GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_14GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_3GA45,1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_14GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_12GA55,1,0,0,0.72f),

            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_14GA_STEEL_3_4, Stirrup_E.MODEL_STIRRUP_12GA55, 1,0,0,0.72f),

            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_11GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA55, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_14GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_16GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_16GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_18GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_20GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_7GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_10GA_STEEL, Stirrup_E.MODEL_STIRRUP_NONE, 1,0,0,0.72f),

            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL_1, Stirrup_E.MODEL_STIRRUP_18GA45, 1,0,0,0.72f),

            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL_2, Stirrup_E.MODEL_STIRRUP_18GA45, 1,0,0,0.72f),

            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_11GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA55, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_14GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_16GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_16GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_16GA55, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_18GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_20GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_7GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_11GA_STEEL, Stirrup_E.MODEL_STIRRUP_NONE, 1,0,0,0.0f),

            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_11GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA55, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_14GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_16GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_16GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_16GA55, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_18GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_20GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_7GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_16GA_STEEL, Stirrup_E.MODEL_STIRRUP_NONE, 1,0,0,0.72f),

            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_11GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_12GA55, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_14GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_16GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_16GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_16GA55, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_18GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_20GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_7GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.DALTATO_DRIVEN_PIN_OF_18GA_STEEL, Stirrup_E.MODEL_STIRRUP_NONE, 1,0,0,0.0f),

            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_10GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_10GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_11GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_12GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_12GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_12GA55, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_14GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_16GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_16GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_16GA55, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_18GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_20GA45, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_7GA52, 1,0,0,0.72f),
            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_5_8, Stirrup_E.MODEL_STIRRUP_NONE, 1,0,0,0.0f),

            new NailCA(DALTATO_NAIL.RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_3_4, Stirrup_E.MODEL_STIRRUP_12GA45, 1,0,0,0.917f),

        };

        /// <summary>
        /// Row type of the table: one nail and one stirrup plus four numbers. It is a class, not a
        /// struct, so the list holds references and a change to a row's field made through any
        /// reference is seen by every later reader of that row. All fields are public and writable,
        /// and there are no equality overrides, so two rows with the same contents are still
        /// separate objects when compared with ==.
        /// </summary>
        public class NailCA
        {
            /// <summary>
            /// The nail this row belongs to; together with stirrup it forms the pair that
            /// distinguishes one row from another. Being an enum it is stored by value. The list
            /// has no key, so adding a second row with an existing nail and stirrup pair does not
            /// replace the first; both stay in the list.
            /// </summary>
            public DALTATO_NAIL nail;
            /// <summary>
            /// The stirrup paired with the nail. MODEL_STIRRUP_NONE is a value like any other here
            /// and gets its own row in many groups, with its own spf. For CUT_10, CUT_12,
            /// JHR20_10_16, the JXR50_T30MM_224MM, JXR50_CONCRETE_T30MM, JXR50_2 and JXR50_6 nails,
            /// and the pins of 11GA and 18GA steel, that row stores 0.0, while DYNABOLT_10_14
            /// stores 0.903 and JHR20_10 stores 1.0.
            /// </summary>
            public Stirrup_E stirrup;
            /// <summary>
            /// Set from the third constructor argument. In every row of the shown table it is 1, so
            /// the table never distinguishes rows by this value.
            /// </summary>
            public float df;
            /// <summary>
            /// Set from the fourth constructor argument. Every row in the table passes 0 here.
            /// </summary>
            public float hf;
            /// <summary>
            /// Set from the fifth constructor argument. Like hf, it is 0 in every row of the table.
            /// </summary>
            public float sp;
            /// <summary>
            /// The one number that differs between rows, set from the last constructor argument.
            /// Values run from 0.0 to 1.0: every CUT_10 and CUT_12 row is 0.0, every JHR20_10 row
            /// is 1.0, and most driven pin rows are 0.72. Several nail groups carry identical
            /// columns, such as DYNABOLT_10_14 and JXR50_CONCRETE_10_18; nothing links them, so
            /// changing one group's values leaves the other unchanged.
            /// </summary>
            public float spf;

            /// <summary>
            /// Stores each argument in the field of the same name with no checks or conversion.
            /// Because df, hf, sp and spf are all float, the compiler cannot catch arguments given
            /// in the wrong order. For example, new NailCA(n, s, 0.878f, 0, 0, 1) would silently
            /// put 0.878 into df and 1 into spf. Each table row therefore has to keep the order df,
            /// hf, sp, spf.
            /// </summary>
            public NailCA(DALTATO_NAIL nail, Stirrup_E stirrup, float df, float hf, float sp, float spf)
            {
                // Copies the nail argument; this. is needed because the parameter has the same
                // name as the field and would otherwise shadow it.
                this.nail = nail;
                // Copies the stirrup argument into the field of the same name, again qualified
                // with this. to get past the shadowing parameter.
                this.stirrup = stirrup;
                // First of the four float assignments; the table always passes 1 here.
                this.df = df;
                // The table always passes 0 for this argument.
                this.hf = hf;
                // Also 0 in every row of the table.
                this.sp = sp;
                // Stores the last argument, the only float the table's rows vary, such as 0.72 for
                // most driven pin rows or 0.917 for the single
                // RAMSET_POWDER_DRIVEN_PIN_OF_10GA_STEEL_3_4 row.
                this.spf = spf;
            }
        }
    }
}
