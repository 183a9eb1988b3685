using LormeNix.Infrastructure.Entity;

namespace LormeNix.Infrastructure.DAC
{
   /// <summary> A <see cref="IDataAccessController"/> specific <see cref="TypeNameMapper{T}"/> </summary>
   internal class DACMapper
   {
      /// <summary>The singleton instance of the <see cref="DACMapper"/>.</summary>
      private static readonly DACMapper _instance = new DACMapper();

      /// <summary>The underlying mapper.</summary>
      private readonly TypeNameMapper<IDataAccessController> _mapper =
         new TypeNameMapper<IDataAccessController>(DACFactory.Instance);

      /// <summary>
      /// Prevents a default instance of the <see cref="DACMapper" /> class from being created.
      /// </summary>
      private DACMapper()
      {
      }

      /// <summary> Gets the singleton instance of the <see cref="DACMapper"/>. </summary>
      /// <value> The <see cref="DACMapper"/> instance. </value>
      /// <example><code> IDataAccessController _dac = DACMapper.Instance.GetDAC(DataContextBuilder.PrimaryContext, Entity.TYPE_NAME);</code></example>
      public static DACMapper Instance
      {
         get
         {
            // The instance is created with the type, so every caller shares one mapper and its
            // per-context cache.
            return _instance;
         }
      }

      /// <summary>
      /// Gets DAC for the specified <paramref name="context" />.
      /// </summary>
      /// <param name="context">The context.</param>
      /// <param name="entityName">Name of the entity.</param>
      /// <returns>The <see cref="IDataAccessController" /> for the associated connection.</returns>
      /// <exception cref="ArgumentException">Connection was not initialized by the <see cref="DataContextBuilder"/> (or correctly).</exception>
      public IDataAccessController GetDAC(IDataContext context, string entityName)
      {
         // Objects are cached per context and entity name by the underlying mapper; RemoveContext
         // clears the entries for a context.
         return _mapper.GetObject(context, entityName);
      }

      /// <summary>
      /// Remove the instance associated to the given connection.
      /// </summary>
      /// <param name="context">The context.</param>
      public void RemoveContext(IDataContext context)
      {
         // Calling this when a context is finished keeps its DAC instances from being held by the
         // singleton.
         _mapper.RemoveContext(context);
      }
   }
}
