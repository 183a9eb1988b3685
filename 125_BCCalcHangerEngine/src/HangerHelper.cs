/*
 * Builds a HangerEngine for a manufacturer, choosing the Simpson or USP strategy and its 32- or
 * 64-bit native library to match the running process.
 */
using System;
using AlveRen;

namespace BCCalcHangerEngine
{
    public static class HangerHelper
    {
        public static HangerEngine GetHangerEngine(AnalysisProblems.DesignMethodologyEnum designMethod, ConnectorInformation.HangerManufacturerEnum manufacturer)
        {
            HangerEngine engine = null;
            // Only the two manufacturers listed get an engine; any other value leaves engine null,
            // so callers must check the result before use.
            switch (manufacturer)
            {
                case ConnectorInformation.HangerManufacturerEnum.kHangerSimpson:
                    // A process can load native code only of its own bitness, so the wrong wrapper
                    // DLL would fail to load.
                    if (Environment.Is64BitProcess)
                        engine = new HangerEngine(new SimpsonUSStrategy64());
                    else
                        engine = new HangerEngine(new SimpsonUSStrategy());
                    break;
                case ConnectorInformation.HangerManufacturerEnum.kHangerUSP:
                    if (Environment.Is64BitProcess)
                        engine = new HangerEngine(new USPStrategy64());
                    else
                        engine = new HangerEngine(new USPStrategy());
                    break;
            }
            return engine;
        }
    }
}
