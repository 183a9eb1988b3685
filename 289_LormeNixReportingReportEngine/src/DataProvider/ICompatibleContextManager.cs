using System.Collections.Generic;

using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
    /// <summary>
    /// This interface enables a DataProvider to help with compatibility between DataProviders.  This is needed anywhere the relationship between one Context Manager
    /// and another might be represented differently or in a way that each one understands easily.  One example is the IVD and File DataProvider functions. IVD uses Structure
    /// level context as the default where File uses Item level context as the default, both can support either if it is specified.
    /// </summary>
    public interface ICompatibleContextManager : IContextManager
    {
        /// <summary>
        /// This is an assessment function to determine if the originalContextType passed in can be converted to the desiredContextType, thus directing 
        /// if the context manager in question can convert from one Context Manager to AnotherDesiredContextManager usefully.  For example, converting File
        /// to IVD.  IVD will say it can convert Structure as an input and Item as an input.
        /// </summary>
        /// <param name="originalContextType">This is the context type coming from some external source, it is assumed the external source managed the data in this type.</param>
        /// <param name="desiredContextType"></param>
        /// <param name="allowedContextTypes">A list of the types of context that could be generated.  This final compatibility is very dependent on how one handles a specific data provider.</param>
        /// <param name="destinationContextManagerTypeName">This is the internal typename of the context manager being converted to.  If the caller doesn't know which context manager that might
        ///   be, use string.Empty.</param>
        /// <param name="compatibleContextType">The function returns the context type that would be generated if the conversion were requested.  The function also deals with the case where
        ///   the "comparable" context type is a hard set.  In other words, the context definition supplied is ignored and the providider returns a specific desired context type instead.</param>
        /// <returns>True if the conversion is possible/allowed, false if not.</returns>
        bool CanCreateCompatibleContextType(DataContextType originalContextType,
            DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes,
            string destinationContextManagerTypeName, out DataContextType compatibleContextType);

        /// <summary>
        /// This is an assessment function to determine if the originalContextType passed in can be converted to the desiredContextType, thus directing 
        /// if the context manager in question can convert from one Context Manager to AnotherDesiredContextManager usefully for a Secondary Context (thus an association
        /// to a convertedPrimaryContextType). For example, converting file to IVD.  IVD will say it can convert Structure or Item as an input and Item as an input.
        /// </summary>
        /// <param name="originalContextType">This is the context type coming from some external source, it is assumed the external source managed the data in this type.</param>
        /// <param name="convertedPrimaryContextType">This is the primary context type returned as compatible for the current conversion.</param>
        /// <param name="desiredContextType">The context tpye you are checking to see if it is valid a a secondary context.</param>
        /// <param name="destinationContextManagerTypeName">This is the internal typename of the context manager being converted to.  If the caller doesn't know which context manager that might
        ///   be, use string.Empty.</param>
        /// <returns>True if the origin can be converted to the secondary desired context, false otherwise.</returns>
        bool CanCreateCompatibleSecondaryContextType(DataContextType originalContextType,
            DataContextType convertedPrimaryContextType,
            DataContextType desiredContextType, string destinationContextManagerTypeName);


        /// <summary>
        /// This is an assessment function to determine if the originalContextPart passed in can be converted such that the context part part async to the desired dataContentType passed in.
        /// </summary>
        /// <param name="originalContextPart">The original context part to be assessed.</param>
        /// <param name="desiredContextType">The DataContextType we'd like to coerce the original context into.</param>
        /// <param name="allowedContextTypes">List of all the DataContextTypes in whhich we'd accept the original context in.</param>
        /// <param name="destinationContextManagerTypeName">This is the internal typename of the context manager being converted to.  If the caller doesn't know which context manager that might
        ///   be, use string.Empty.</param>
        /// <param name="compatibleContextType">The function returns the context type that would be generated if the conversion were requested.  The function also deals with the case where
        ///   the "comparable" context type is a hard set.  In other words, the context definition supplied is ignored and the providider returns a specific desired context type instead.</param>
        /// <returns>True if a converstion can made from the original context part to the desired context type(s)</returns>
        bool CanCreateCompatibleContextPart(DataContextPart originalContextPart,
            DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes,
            string destinationContextManagerTypeName, out DataContextType compatibleContextType);
        /// <summary>
        /// This is an assessment function to determine if the originalContextParts passed in can be converted as the desired secondaróy context part based on the
        /// relationship defined to convertedPrimaryContextPart.
        /// </summary>
        /// <param name="originalContextParts">The original context part to be assessed.</param>
        /// <param name="convertedPrimaryContextPart">The context part to be assessed.</param>
        /// <param name="desiredContextType">This should be the secondary scope, and should be an association scope to the primaryType.</param>
        /// <param name="destinationContextManagerTypeName">This is the internal typename of the context manager being converted to.  If the caller doesn't know which context manager that might
        ///   be, use string.Empty.</param>
        /// <returns>True if a valid secondary conversion can be made, false otherwise.</returns>
        bool CanCreateCompatibleSecondaryContextParts(IEnumerable<DataContextPart> originalContextParts,
                DataContextPart convertedPrimaryContextPart, DataContextType desiredContextType, string destinationContextManagerTypeName);


        /// <summary>
        /// This function tries, without throwing a PE, to create a new context.
        /// </summary>
        /// <param name="originalContextPart">The DataContextPart instance to be experimentally converted,</param>
        /// <param name="desiredContextType">This is the desired destination context type, it should be one of the allowedContextTypes, but that is not enforced.</param>
        /// <param name="allowedContextTypes">This is the list of context types permissible to be returned.</param>
        /// <param name="destinationContextManagerTypeName">This is the internal typename of the context manager being converted to.  If the caller doesn't don't know which context manager
        /// that might be, if better use string.Empty</param>
        /// <param name="compatibleContextPart">This is the actual conversion of originalContextPart into the destination DataContextPart instance.</param>
        /// <returns>True if the experimental conversion succeeded, false otherwise.</returns>
        bool TryCreateCompatibleContextPart(DataContextPart originalContextPart,
            DataContextType desiredContextType, IEnumerable<DataContextType> allowedContextTypes,
            string destinationContextManagerTypeName, out DataContextPart compatibleContextPart);
        /// <summary>
        /// This function determines if all the convertedPrimaryContextPart can experimentally be converted to a list of DataContextPart's.
        /// </summary>
        /// <param name="originalContextParts">The collection of DataContextPart instances to be converted.  It will convert half of this as the source mapping.</param>
        /// <param name="convertedPrimaryContextPart">This is the DataContextPart intance denoting the primary scope converted version.  It is the primary scope the 
        ///    secondary DataContextPart instances will be associated across.</param>
        /// <param name="desiredContextType">This is the desired destination context type, it should be one of the secondary context types, but that is not enforced.</param>
        /// <param name="destinationContextManagerTypeName">This is the internal typename of the context manager being converted to.  If the caller doesn't know which context manager
        ///   that might be, use string.Empty.</param>
        /// <param name="compatibleContextParts">This is the actual experimental conversion of originalContextPart into the destination DataContextPart instance.</param>
        /// <returns>True if the experimental conversion succeeded, false otherwise.</returns>
        bool TryCreateCompatibleSecondaryContextParts(IEnumerable<DataContextPart> originalContextParts,
            DataContextPart convertedPrimaryContextPart, DataContextType desiredContextType, 
            string destinationContextManagerTypeName, out IEnumerable<DataContextPart> compatibleContextParts);
    }
}
