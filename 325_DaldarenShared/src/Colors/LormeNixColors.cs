 /*
  * Maps each named palette entry to a System.Drawing color through a static dictionary filled once
  * at type initialization, and GetColor looks a name up in it. Blue, DarkBlue and Gray hold the
  * same RGB values as EmpathyBlue, TrueBlue and FoundationGrey, so either name of a pair draws the
  * same color.
  */
 using System.Collections.Generic;
 using System.Drawing;

 namespace Daldaren.Shared.Colors
 {
	 public static class LormeNixColors
	 {
         /// <summary>
         /// Holds one entry for each of the 14 enum members, so every named member resolves;
         /// ButtonBackground takes the system control color rather than fixed RGB values.
         /// </summary>
         private static Dictionary<LormeNixColor, Color> _colorMap = new Dictionary<LormeNixColor, Color>()
         {
            { LormeNixColor.TrueBlue, Color.FromArgb(0, 51, 161) },
            { LormeNixColor.EmpathyBlue, Color.FromArgb(0, 157, 214) },
            { LormeNixColor.FoundationGrey, Color.FromArgb(100, 101, 103) },
            { LormeNixColor.CourageousRed, Color.FromArgb(215, 41, 46) },
            { LormeNixColor.InnovationOrange, Color.FromArgb(240, 110, 0) },
            { LormeNixColor.OptimalYellow, Color.FromArgb(250, 176, 3) },
            { LormeNixColor.LimitlessGreen, Color.FromArgb(0, 168, 104) },
            { LormeNixColor.UnifiedViolet, Color.FromArgb(167, 83, 201) },
            { LormeNixColor.Blue, Color.FromArgb(0, 157, 214) },
            { LormeNixColor.DarkBlue, Color.FromArgb(0, 51, 161) },
            { LormeNixColor.Gray, Color.FromArgb(100, 101, 103) },
            { LormeNixColor.LightGray, Color.LightGray },
            { LormeNixColor.Salmon, Color.Salmon },
            { LormeNixColor.ButtonBackground, SystemColors.Control }
         };

		 public enum LormeNixColor
		 {
             TrueBlue, // Typically used as primary theme
             EmpathyBlue, // Typically used as secondary theme
             FoundationGrey, // gray
             CourageousRed, // red
             InnovationOrange, // orange
             OptimalYellow, //gold
             LimitlessGreen, // green
             UnifiedViolet,  // purple-ish
             Blue, // the option manager's buttons (as EmpathyBlue)
             DarkBlue, // checked toggles (as TrueBlue)
             Gray, // as FoundationGrey
             LightGray,
             Salmon, // excluded options
             ButtonBackground
		 }

        /// <summary>
        /// Uses the dictionary indexer, so an integer cast to the enum that has no entry throws
        /// KeyNotFoundException instead of returning a default color.
        /// </summary>
        public static Color GetColor(LormeNixColor color)
        {
            return _colorMap[color];
        }
	 }
 }
