using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.ReportEngine.DataProvider
{
   /// <summary>
   /// A class to hold a set of 2 or more data context parts that constitute an association between
   /// data item types.
   /// </summary>
   public class DataContextPartTypeAssociation
   {
      /// <summary>
      /// Storage for the parts members
      /// </summary>
      private readonly ReadOnlyCollection<DataContextPart> _dataParts;
      /// <summary>
      /// What association the data parts fulfill
      /// </summary>
      private readonly TypeAssociation _association;

      /// <summary>
      /// Accessor for the data parts of the association
      /// </summary>
      public ReadOnlyCollection<DataContextPart> DataParts { get { return _dataParts; } }

      /// <summary>
      /// Specify the association to which the parts are applied
      /// </summary>
      public TypeAssociation Association { get { return _association; } }

      /// <summary>
      /// Constructor for a data association part
      /// </summary>
      public DataContextPartTypeAssociation(ReadOnlyCollection<DataContextPart> parts, TypeAssociation association)
      {
         // The collection and the association are stored as given, without checks or copies.
         _dataParts = parts;
         _association = association;
      }
   }
}
