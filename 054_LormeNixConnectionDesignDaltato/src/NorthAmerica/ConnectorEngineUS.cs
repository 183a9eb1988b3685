/*
 * US variant of the North American connector engine, supplying the US input factory and the LsdUs
 * design method. It keeps the base validity checks unchanged, so any flange offset can pass them.
 */
namespace LormeNix.ConnectionDesign.Daltato.NorthAmerica
{
    using Daldaren;
    using Daldaren.ServiceInterfaces;

    internal sealed class ConnectorEngineUS : ConnectorEngineNorthAmerica, IConnectorDesignEngine
    {
        private InputDataValuesFactoryUS inputDataFactory;

        /// <summary>
        /// The factory is created on first access and reused for the life of the engine.
        /// </summary>
        protected override InputDataValuesFactoryNorthAmerica InputDataValuesFactory
        {
            get
            {
                if (this.inputDataFactory == null)
                {
                    this.inputDataFactory = new InputDataValuesFactoryUS();
                }
                return this.inputDataFactory;
            }
        }

        public override string ToString()
        {
            return "DALTATO US";
        }

        protected override ConnectorDesignMethod ConnectorDesignMethod
        {
            get { return ConnectorDesignMethod.LsdUs; }
        }
    }
}
