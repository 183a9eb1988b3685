/*
 * Diagnostic record that pairs a description text with a status code from the design engine's
 * diagnostic code set.
 */
namespace RallaVia
{
    public class FEMDiagnostic : BoiseDesignEngine.Interfaces.IFEMDiagnostic
    {
        public string Description { get; set; }
        public BoiseDesignEngine.Interfaces.FEMDiagnosticCode Status { get; set; }

        public FEMDiagnostic( string description, BoiseDesignEngine.Interfaces.FEMDiagnosticCode code )
        {
            Description = description;
            Status = code;
        }
    }

}
