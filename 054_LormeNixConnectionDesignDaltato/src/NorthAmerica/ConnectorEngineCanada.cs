/*
 * Canadian variant of the North American connector engine. It supplies the Canadian input factory
 * and the LsdCan design method. It also rejects any flange offset other than concealed before the
 * shared validity checks run.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    using Daldaren;
    using Daldaren.ServiceInterfaces;

    internal sealed class ConnectorEngineCanada : ConnectorEngineNorthAmerica, IConnectorDesignEngine
    {
        private InputDataValuesFactoryCanada inputDataFactory;

        /// <summary>
        /// The factory is created on first access and reused for the life of the engine.
        /// </summary>
        protected override InputDataValuesFactoryNorthAmerica InputDataValuesFactory
        {
            get
            {
                if (this.inputDataFactory == null)
                {
                    this.inputDataFactory = new InputDataValuesFactoryCanada();
                }
                return this.inputDataFactory;
            }
        }

        protected override ConnectorDesignMethod ConnectorDesignMethod
        {
            get { return ConnectorDesignMethod.LsdCan; }
        }

        public override string ToString()
        {
            return "DALTATO Canada";
        }

        /// <summary>
        /// A non-concealed offset returns false before the region, method and assembly checks in
        /// the base class are evaluated.
        /// </summary>
        public override bool DesignEngineValid(IConnectorGeom connectorGeom, ControlData controlData)
        {
            // Simpsons only offers concealed flange hangers in Canada.
            if (controlData.FlangeOffset != FLANGE_OFFSET.CONCEALED)
            {
                return false;
            }

            return base.DesignEngineValid(connectorGeom, controlData);
        }
    }
}
