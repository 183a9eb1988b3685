/*
 * Container for one system design result set: notes, deflection and nodal displacement point maps,
 * diagnostics and recommendations, filled in by callers through the public list properties.
 */
namespace RallaVia
{
    using BoiseDesignEngine.Interfaces;
    using System.Collections.Generic;
    
    public class FEMSystemDesignResults : BoiseDesignEngine.Interfaces.IFEMSystemDesignResults
    {
        #region Constructor

        /// <summary>
        /// Every list starts empty rather than null, so callers can Add or enumerate at once; the
        /// setters still allow replacing a list, including with null.
        /// </summary>
        public FEMSystemDesignResults()
        {
            this.GeneralNotes = new List<string>();
            this.DeflectionMap = new List<IFEMPoint>();
            this.NodalDisplacementMap = new List<IFEMPoint>();
            this.Diagnostics = new List<IFEMDiagnostic>();
            this.Recommendations = new List<IFEMResultRecommendation>();
        }
        #endregion

        public List<string>                      GeneralNotes           { get; set; }
        /// <summary>
        /// Deflection and nodal displacement points are kept in separate lists.
        /// </summary>
        public List<IFEMPoint>                   DeflectionMap          { get; set; }
        public List<IFEMPoint>                   NodalDisplacementMap   { get; set; }
        public List<IFEMDiagnostic>              Diagnostics            { get; set; }
        public List<IFEMResultRecommendation>    Recommendations        { get; set; }
    
    }

}
