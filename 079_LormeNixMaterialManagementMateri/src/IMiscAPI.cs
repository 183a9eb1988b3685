/*
 * Declares a single parameterless operation, InitializingMMSSpecificContext, that implementing
 * classes must provide.
 */
namespace LormeNix.MaterialManagement.MaterialsAPI {
        public interface IMiscAPI {

                void InitializingMMSSpecificContext();

         }
}
