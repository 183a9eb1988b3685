/*
 * Common base for drawable entities. Write emits the group-0 entity type, then the optional layer
 * (8), line type (6) and colour (62), and finally the subclass's own pairs through DoWrite. The
 * document fills in Colour, LayerName and LineTypeName when the entity is added.
 */
namespace LormeNix.Reporting.ReportEngine.Core.DxfWriter
{
    internal abstract class DxfEntity
    {
        private const int GC_ENTITY_TYPE = 0;
        private const int GC_ENTITY_LAYER_NAME = 8;
        private const int GC_ENTITY_LTYPE_NAME = 6;
        private const int GC_ENTITY_COLOR_NUM = 62;

        internal DxfEntity()
        {
        }

        internal int Colour { get; set; }
        internal string LayerName { get; set; }
        internal string LineTypeName { get; set; }

        internal abstract string EntityType
        {
            get;
        }

        /// <summary>
        /// The header order is fixed and always precedes DoWrite, so subclasses only add their
        /// geometry pairs.
        /// </summary>
        internal void Write(DxfFile dxfFile)
        {
            WriteEntityType(dxfFile);

            WriteLayerName(dxfFile);

            WriteLineTypeName(dxfFile);

            WriteColour(dxfFile);

            DoWrite(dxfFile);
        }

        protected virtual void WriteEntityType(DxfFile dxfFile)
        {
            dxfFile.WriteGroupCode(GC_ENTITY_TYPE, EntityType);
        }

        /// <summary>
        /// A null or empty layer name is left out entirely rather than written as a blank value.
        /// </summary>
        protected virtual void WriteLayerName(DxfFile dxfFile)
        {
            if (!string.IsNullOrEmpty(LayerName))
            {
                dxfFile.WriteGroupCode(GC_ENTITY_LAYER_NAME, LayerName);
            }
        }

        protected virtual void WriteLineTypeName(DxfFile dxfFile)
        {
            if (!string.IsNullOrEmpty(LineTypeName))
            {
                dxfFile.WriteGroupCode(GC_ENTITY_LTYPE_NAME, LineTypeName);
            }
        }

        /// <summary>
        /// A colour of 0 means no explicit colour, so group 62 is not written at all.
        /// </summary>
        protected virtual void WriteColour(DxfFile dxfFile)
        {
            if (Colour != 0)
            {
                dxfFile.WriteGroupCode(GC_ENTITY_COLOR_NUM, Colour);
            }
        }

        protected abstract void DoWrite(DxfFile dxfFile);
    }
}
