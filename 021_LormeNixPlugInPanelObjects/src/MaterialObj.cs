/*
 * Holds one material's identity, type, species and grade, its size text, its actual and nominal
 * dimensions, its board feet and a pre-cut value.
 */
namespace LormeNix.PlugIn.PanelObjects
{
    public class MaterialObj 
    {
        public string MaterialID { get; set; }
        public string Description { get; set; }
        public string MaterialType { get; set; }
        public string SpeciesGrade { get; set; }
        public string Grade { get; set; }
        public string Species { get; set; }
        public string Size { get; set; }
        public float ActualThickness { get; set; }
        public float ActualWidth { get; set; }
        public float ActualLength { get; set; }
        public float NominalThickness { get; set; }
        public float NominalWidth { get; set; }
		public float NominalLength { get; set; }
        public float BoardFeet { get; set; }
        /// <summary>
        /// Thickness and Width are separate from the actual and nominal pairs, and nothing here
        /// keeps the three sets in step.
        /// </summary>
        public float Thickness { get; set; }
        public float Width { get; set; }
        /// <summary>
        /// PreCut is an int that starts at 0 in the constructor.
        /// </summary>
        public int PreCut { get; set; }

        /// <summary>
        /// Every string except MaterialID starts empty and every number starts at zero, while
        /// MaterialID stays null until a caller sets it.
        /// </summary>
        public MaterialObj()
        {
            Description = "";
            MaterialType = "";
            SpeciesGrade = "";
            Grade = "";
            Species = "";
            Size = "";
            ActualThickness = 0F;
            ActualWidth = 0F;
            ActualLength = 0F;
            NominalThickness = 0F;
            NominalWidth = 0F;
			NominalLength = 0F;
            BoardFeet = 0F;
            PreCut = 0;
            Width = 0F;
            Thickness = 0F;
        }
    }
}
