using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Integration
{
    /// <summary>
    /// This interface is to provide additional select value (beyond those supported by the schema) to the system on resolution of what the select from values are.
    /// </summary>
    public interface IValidParameterValueProvider
    {
      /// <summary>
      /// This function is used to flush the current cache of valid values and specific default values for the keyed select from value collection.
      /// </summary>
      void FlushCachedValues();
      /// <summary>
      /// If the vale provided doeds not represent a cacheable value or has not been cached, this is how to update the provider to deal with
      /// a new value selected by the user.  This data supports the concept of using this interface supporting multiple select from values.
      /// </summary>
      /// <param name="parameterValue">This can be any value that has previously been retrieved from the implementors cahce for the associated input setting.</param>
      void UpdateParameterValue(object parameterValue);
      /// <summary>
      /// This function looks up the valid values for the keyed setting for any type for which this is the associated select from values.  The client is expected to present
      /// each key value pair in a dropdown representing the setting as if the client had done so. (or as if select from values for the setting had be supplied via XML directly.)
      /// </summary>
      /// <param name="validValues">The association pair = AssociationValue and associationtext that pertain to the keyed input setting previously passed inot the CTOR.</param>
      bool TryGetValidValues(out IEnumerable<ValidParameterValue> validValues);
      /// <summary>
      /// This function looks up the default value for the keyed select from values for the client's convenience.  Typically, default values may be updated between instances of use based on updated environment.
      /// </summary>
      /// <param name="defaultParameterValues">The default value if one was provided or can be dynamically calculated from the implementor of IVP.</param>
      bool TryGetDefaultValues(out object[] defaultParameterValues);
    }
}
