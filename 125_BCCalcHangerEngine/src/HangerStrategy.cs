/*
 * Serializes hanger search parameters with protobuf, passes them to a native manufacturer library
 * through P/Invoke, and deserializes the returned bytes into a HangerSolution. The abstract base
 * holds the whole exchange in GetHangerList, and each subclass only binds the two native entry
 * points to one library, by manufacturer and by 32- or 64-bit build. Engine_GetHangers runs the
 * query into a fixed buffer and reports the length it needs. Engine_ExtractHangers is called after
 * it only when that length exceeded the buffer, to copy the result into a larger one. GetHanger
 * narrows the list to a single model.
 */
using System.Linq;
using System.Runtime.InteropServices;
using QuadeVan;

namespace BCCalcHangerEngine
{
    /// <summary>
    /// Both engine methods must return the byte length of the serialized result, which
    /// GetHangerList compares with the buffer it supplied.
    /// </summary>
    public abstract class HangerStrategy
    {
        protected abstract int Engine_GetHangers(byte[] input, int inputlength, byte[] output,
            int outputlength);

        protected abstract int Engine_ExtractHangers(byte[] output, int outputlength);

        public HangerSolution GetHangerList(HangerParameters parameters, bool AllowDuplicateModels = false)
        {
            using (var stream = new System.IO.MemoryStream())
            {

                // the larger SIMPSON DALTATO database is causing issues with P/invoke, so I've added additional overhead when passing in hangers
                ProtoBuf.Serializer.Serialize(stream, parameters);
                stream.Position = 0;

                // First-try buffer of 100000 bytes; any result that fits needs only one native
                // call.
                var outputlength = 100000;
                var actualoutputlength = 0;

                var output = new byte[outputlength];
                // The return value is the length of the serialized solution, which can exceed
                // outputlength when the buffer was too small.
                actualoutputlength = Engine_GetHangers(
                                   stream.ToArray(),
                                   (int) stream.Length,
                                   output,
                                   outputlength);

                // Example: a return of 150000 allocates a 150000-byte buffer and asks for the
                // result again; ExtractHangers takes no input, so it relies on the state left by
                // the GetHangers call just made on this strategy.
                if (actualoutputlength > outputlength)
                {
                    outputlength = actualoutputlength;
                    output = new byte[outputlength];
                    actualoutputlength = Engine_ExtractHangers(output, outputlength);
                }

                // Zero means no result, and a length still larger than the buffer cannot be read,
                // so both cases return an empty solution instead of deserializing.
                if (actualoutputlength == 0 || actualoutputlength > output.Length)
                {
                    return new HangerSolution();
                }
                // Only the reported length is handed to the deserializer; unused zero bytes past it
                // are excluded.
                using (var istream = new System.IO.MemoryStream(output, 0, actualoutputlength))
                {
                    return ProtoBuf.Serializer.Deserialize<HangerSolution>( istream );
                }

            }
            
        }

        /// <summary>
        /// Runs the full query and returns the first hanger whose identity.model equals sModel
        /// exactly (ordinal, case-sensitive), or null when the list is empty or nothing matches.
        /// </summary>
        public HangerModel GetHanger(HangerParameters parameters, string sModel)
        {
            HangerSolution soln = this.GetHangerList(parameters);  // false for no duplication or true for duplication
            if ( soln.hangers.Count == 0 )
                return null;
            return soln.hangers.FirstOrDefault(x => x.identity.model == sModel);
        }
    }

    /// <summary>
    /// Binds the two native calls to the 32-bit Simpson library; HangerHelper picks it when the
    /// process is not 64-bit.
    /// </summary>
    public class SimpsonUSStrategy : HangerStrategy
    {
        /// <summary>
        /// Cdecl import where each byte array reaches native code as a pointer, which is why every
        /// buffer travels with its length.
        /// </summary>
        [DllImport("SimpsonDALTATOWrapper.dll", SetLastError = false,
            PreserveSig = true,
            EntryPoint = "GetHangers",
            CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]

        private static extern int GetHangers(byte[] input, int inputlength, byte[] output, int outputlength);

        [DllImport("SimpsonDALTATOWrapper.dll", SetLastError = false,
            PreserveSig = true,
            EntryPoint = "ExtractHangers",
            CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]

        private static extern int ExtractHangers(byte[] output, int outputlength);
        
        /// <summary>
        /// Forwards unchanged to the native entry point, so the base class never depends on which
        /// DLL is loaded.
        /// </summary>
        protected override int Engine_GetHangers(byte[] input, int inputlength, byte[] output,
            int outputlength)
        {
            return GetHangers(input, inputlength, output, outputlength);
        }

        protected override int Engine_ExtractHangers(byte[] output, int outputlength)
        {
            return ExtractHangers(output, outputlength);
        }
    }

    /// <summary>
    /// The same calls bound to the 64-bit Simpson library, chosen when Environment.Is64BitProcess
    /// is true.
    /// </summary>
    public class SimpsonUSStrategy64 : HangerStrategy
    {
        [DllImport("SimpsonDALTATOWrapper64.dll", SetLastError = false,
            PreserveSig = true,
            EntryPoint = "GetHangers",
            CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]

        private static extern int GetHangers(byte[] input, int inputlength, byte[] output, int outputlength);

        [DllImport("SimpsonDALTATOWrapper64.dll", SetLastError = false,
            PreserveSig = true,
            EntryPoint = "ExtractHangers",
            CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]

        private static extern int ExtractHangers(byte[] output, int outputlength);

        protected override int Engine_GetHangers(byte[] input, int inputlength, byte[] output,
            int outputlength)
        {
            return GetHangers(input, inputlength, output, outputlength);
        }

        protected override int Engine_ExtractHangers(byte[] output, int outputlength)
        {
            return ExtractHangers(output, outputlength);
        }
    }

    /// <summary>
    /// The same contract bound to the 32-bit USP library.
    /// </summary>
    public class USPStrategy : HangerStrategy
    {
        [DllImport("USPWrapper.dll", SetLastError = false,
            PreserveSig = true,
            EntryPoint = "GetHangers",
            CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]

        private static extern int GetHangers(byte[] input, int inputlength, byte[] output, int outputlength);

        [DllImport("USPWrapper.dll", SetLastError = false,
            PreserveSig = true,
            EntryPoint = "ExtractHangers",
            CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]

        private static extern int ExtractHangers(byte[] output, int outputlength);

        protected override int Engine_GetHangers(byte[] input, int inputlength, byte[] output,
            int outputlength)
        {
            return GetHangers(input, inputlength, output, outputlength);
        }

        protected override int Engine_ExtractHangers(byte[] output, int outputlength)
        {
            return ExtractHangers(output, outputlength);
        }
    }

    /// <summary>
    /// The 64-bit USP counterpart, chosen by HangerHelper in 64-bit processes.
    /// </summary>
    public class USPStrategy64 : HangerStrategy
    {
        [DllImport("USPWrapper64.dll", SetLastError = false,
            PreserveSig = true,
            EntryPoint = "GetHangers",
            CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]

        private static extern int GetHangers(byte[] input, int inputlength, byte[] output, int outputlength);

        [DllImport("USPWrapper64.dll", SetLastError = false,
            PreserveSig = true,
            EntryPoint = "ExtractHangers",
            CharSet = CharSet.Ansi,
            CallingConvention = CallingConvention.Cdecl)]

        private static extern int ExtractHangers(byte[] output, int outputlength);

        protected override int Engine_GetHangers(byte[] input, int inputlength, byte[] output,
            int outputlength)
        {
            return GetHangers(input, inputlength, output, outputlength);
        }

        protected override int Engine_ExtractHangers(byte[] output, int outputlength)
        {
            return ExtractHangers(output, outputlength);
        }
    }
}
