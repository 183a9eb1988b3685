using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.OutputDataProvider;
using LormeNix.Structure.Reporting.ContextHandler;
using LormeNix.Reporting.Interfaces;


namespace LormeNix.Structure.Reporting.OfsDataProvider
{
    /// <summary>
    /// This is s factory class that can produce an OFS data provider object that is programmed to
    /// retrieve data for a given type of data context in the report. This class manages the 
    /// configurable link between context types and data provider objects.
    /// </summary>
    public static class OfsDataProviderHelper
    {
        /// <summary>
        /// This map defines match between the types of contexts and the corresponding report data provider object.
        /// </summary>
        static List<Tuple<DataContextType, BaseContextHandler>> contextTypeMap;
        /// <summary>
        /// Built on first read without locking, so two threads reading it first at the same time
        /// can each build a list and one of them wins. Every handler instance is created once and
        /// shared for the life of the process.
        /// </summary>
        internal static List<Tuple<DataContextType, BaseContextHandler>> ContextTypeMap
        {
            get
            {
                // The null check is the only guard, so the list is filled once and later reads
                // return the same instance with the same handler order.
                if (contextTypeMap == null)
                {
                    var map = new List<Tuple<DataContextType, BaseContextHandler>>();

                    // Order of registration is lookup order: GetHandler returns the first entry
                    // whose type matches, so if two handlers report the same HandledType, the one
                    // added earlier wins.
                    BaseContextHandler handler = new JobContextHandler();
                    // The key is read from the handler itself, so the map cannot disagree with
                    // what a handler says it handles.
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));
                    
                    handler = new BundleContextHandler();
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));
                    
                    handler = new CommonWallContextHandler();
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));
                    
                    handler = new FloorContainerContextHandler();
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));
                    
                    handler = new FloorPanelContextHandler();
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));
                    
                    handler = new LevelContextHandler();
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));
                    
                    handler = new MultiFamilyUnitContextHandler();
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));

                    handler = new PlaneContextHandler();
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));

                    handler = new PlanViewMaterialsListContextHandler();
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));

                    handler = new TrussContextHandler();
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));
                    
                    handler = new WoodWallContextHandler();
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));

                    handler = new MemberContextHandler();
                    map.Add(new Tuple<DataContextType, BaseContextHandler>(handler.HandledType, handler));

                    Interlocked.CompareExchange(ref contextTypeMap, map, null);

                }
                return contextTypeMap;
                    
            }
        }

        /// <summary>
        /// Enumerates those data context handlers associated with OFS data sets.
        /// </summary>
        public static IEnumerable<BaseContextHandler> ContextHandlers
        {
            get
            {
                // Yields handlers lazily in registration order; enumerating it forces the map to
                // be built.
                foreach (var handler in ContextTypeMap)
                {
                    yield return handler.Item2;
                }
            }
        }

        /// <summary>
        /// Returns the data provider service object that handles the requested type of data context.
        /// </summary>
        /// <param name="type"> (in) The requested type of data context for which we're retrieving
        /// the data provider object. </param>
        /// <returns> The report data provider object for the given context type. </returns>
        public static BaseContextHandler GetHandler(DataContextType type)
        {
            // Linear scan over a dozen entries; with this few entries a dictionary would add
            // nothing.
            foreach (var handler in ContextTypeMap)
            {
                if (handler.Item1 == type)
                {
                    return handler.Item2;
                }
            }
            
            // Null means no registered handler reports this type; callers must check for it.
            return null;
        }

        /// <summary>
        /// Evaluated on each call, so it follows whatever ContextManager the factory currently
        /// holds.
        /// </summary>
        static string StructureContextManagerTypeName => OutputDataProviderFactory.ContextManager.GetType().ToString();

        /// <summary>
        /// Object factory method that should be used by OFS data providers to create a
        /// data context part object. Initializes the object to the point where it can  
        /// subsequently be added to a context chain that is passed down into the lower 
        /// levels of report generation\
        /// </summary>
        /// <param name="type"> (in) The type of application data that will be carried
        /// by this context. </param>
        /// <param name="applicationData"> (in) Key or pointer to the application data
        /// (e.g. job).</param>
        /// <param name="dataID"> (in) Any identifying string that should be 
        /// associated with the data row represented by the context. </param>
        /// <param name="contextManager"> (in) Object creator plugin that should
        /// be used to extract the object. Defaults to the StructureContextManager. </param>
        /// <param name="parentPart"> (in, optional) Null context is appropriate for root contexts. </param>
        /// <returns></returns>
        public static DataContextPart CreateContextPart(DataContextType type, object applicationData,
            string dataID, string contextManager = null, DataContextPart parentPart = null)
        {
            // Every part is created as a Root value type even when a parent is given; the parent
            // link alone places it in the chain.
            DataContextPart part = new DataContextPart(type, dataID, DataContextValueType.Root)
            {
                ApplicationData = applicationData,
                Parent = parentPart,
            };
            
            // Null, empty or whitespace-only names all fall back to the current structure context
            // manager type.
            if (string.IsNullOrWhiteSpace(contextManager))
            {
                part.ContextManagerTypeName = StructureContextManagerTypeName;
            }
            else
            {
                part.ContextManagerTypeName = contextManager;
            }

            // "Structure" adaptor is part of "Structure.ContextManager". Substring until
            // we drop the "ContextManager" part of the name.
            string[] names = part.ContextManagerTypeName.Split('.');
            // Only the last dot-separated segment is used, so the namespace does not matter;
            // "A.B.StructureContextManager" gives "StructureContextManager".
            var name = names.Last();
            // Keeps the text before the first "ContextManager", e.g. "StructureContextManager"
            // gives "Structure". A name without "ContextManager" makes IndexOf return -1 and
            // Substring throw ArgumentOutOfRangeException.
            part.PreferredAdaptor = name.Substring(0, name.IndexOf("ContextManager"));

            return part;
        }
        /// <summary>
        /// Overload of CreateContextPart that handles passing a guid object instead of string.
        /// 
        /// Object factory method that should be used by OFS data providers to create a
        /// data context part object. Initializes the object to the point where it can  
        /// subsequently be added to a context chain that is passed down into the lower 
        /// levels of report generation
        /// </summary>
        /// <param name="type"> (in) The type of application data that will be carried
        /// by this context. </param>
        /// <param name="applicationData"> (in) Key or pointer to the application data
        /// (e.g. job).</param>
        /// <param name="dataID"> (in) Any identifying string that should be 
        /// associated with the data row represented by the context. </param>
        /// <param name="contextManager"> (in) Object creator plugin that should
        /// be used to extract the object. Defaults to the StructureContextManager. </param>
        /// <param name="parentPart"> (in, optional) Null context is appropriate for root contexts. </param>
        /// <returns></returns>
        public static DataContextPart CreateContextPart(DataContextType type, object applicationData, 
            Guid dataID, string contextManager = null, DataContextPart parentPart = null)
        {
            // The Guid is formatted with the default "D" format, e.g.
            // "3f2504e0-4f89-11d3-9a0c-0305e82c3301", so string and Guid callers produce the same
            // identifier.
            return CreateContextPart(type, applicationData, dataID.ToString(), contextManager, parentPart);
        }
    }
}
