/*
 * Gathers loads from several lists into one list, with or without scaling each load through its
 * ScaledLoad, and hands the result out on Create.
 */
using System.Collections.Generic;

using LormeNix.LoadingDefinitions;

namespace LormeNix.SingleMemberDesign.NorthAmerica
{
    public class LoadObjectBuilder<T> : ILoadObjectBuilder<List<T>>
        where T : IBuildableLoadObject<T>
    {
        void ILoadObjectBuilder<List<T>>.Add(IEnumerable<List<T>> loadObject, float scale)
        {
            foreach (List<T> load in loadObject)
            {
                this.Add(load, scale);
            }
        }

        /// <summary>
        /// Null lists are skipped, and each entry added is the result of ScaledLoad(scale) rather
        /// than the original load.
        /// </summary>
        public void Add(List<T> loadObject, float scale)
        {
            if (loadObject != null)
            {
                foreach (T load in loadObject)
                {
                    list.Add(load.ScaledLoad(scale));
                }
            }
        }

        void ILoadObjectBuilder<List<T>>.Add(IEnumerable<List<T>> loadObject)
        {
            foreach (List<T> load in loadObject)
            {
                this.Add(load);
            }
        }

        /// <summary>
        /// Adds the loads unscaled and skips null lists.
        /// </summary>
        public void Add(List<T> loadObject)
        {
            if (loadObject != null)
            {
                foreach (T load in loadObject)
                {
                    list.Add(load);
                }
            }
        }

        /// <summary>
        /// Hands out the accumulated list and starts a new one. Each Create therefore returns only
        /// the loads added since the previous Create, and later Adds don't change a list already
        /// returned.
        /// </summary>
        List<T> ILoadObjectBuilder<List<T>>.Create()
        {
            List<T> returnValue = list;
            list = new List<T>();
            return returnValue;
        }

        private List<T> list = new List<T>();

        #region ILoadObjectBuilder Members



        /// <summary>
        /// Returns a new, empty builder, so loads already added to this one are not carried over.
        /// </summary>
        ILoadObjectBuilder<List<T>> ILoadObjectBuilder<List<T>>.Copy()
        {
            return new LoadObjectBuilder<T>();
        }

        #endregion
    }
}
