// What a view is asked to save as a DWG or DXF file: the file and the output properties (written
// from the file command handler's and the views' calls; no part declares it).
namespace Daldaren.UI
{
    public class SaveAsDXFArgs
    {
        public SaveAsDXFArgs(LormeNix.DisplayProperties.PropertiesBase outputProperties, string fileName)
        {
            OutputProperties = outputProperties;
            FileName = fileName;
        }

        /// <summary>
        /// The job's DXF output properties (scale and the like).
        /// </summary>
        public LormeNix.DisplayProperties.PropertiesBase OutputProperties { get; private set; }

        public string FileName { get; private set; }
    }
}
