using System;

namespace LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration
{
    /// <summary>
    /// Represents a notification process action.
    /// </summary>
    public class ProductionCommunicationAction : ActionConfiguration
    {
        #region Fields

        /// <summary>
        /// Message Type
        /// </summary>
        /// <remarks>
        /// This type determines, how this action is processed
        /// </remarks>
        ProductionMessageType _messageType;

        /// <summary>
        /// Context
        /// </summary>
        /// <remarks>
        /// The context specifies, for which business entity an e-mail will be sent. 
        /// It filters the entities which will be included in the e-mail from the 
        /// available business entities which have triggered the process. 
        /// </remarks>
        ProductionMessageContext _productionContext;

        /// <summary>
        /// The options say what goes into the message.
        /// </summary>
        ProductionMessageOptions _messageOptions;

        #endregion

        #region Constructors
        /// <summary>
        /// The parameterless constructor leaves every enum at its default value and the trigger id
        /// unset.
        /// </summary>
        public ProductionCommunicationAction()
        {
        }

        public ProductionCommunicationAction(long configureTriggers_Id, ProductionMessageType messageType, ProductionMessageContext productionContext, ProductionMessageOptions messageOptions)
        {
            // The trigger id is set through the inherited property, not through a base constructor
            // argument as NotifyUsersAction does.
            TriggerConfigurationDatabaseId = configureTriggers_Id;
            _messageType = messageType;
            _productionContext = productionContext;
            _messageOptions = messageOptions;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Defines what kind of message is sent (Order/Schedule/Estimate)
        /// </summary>
        public ProductionMessageType MessageType
        {
            get { return _messageType; }
            set { Set(ref _messageType, value, CommonProperties.MessageType); }
        }

        /// <summary>
        /// Describes, what business entity type will be included in the message.
        /// </summary>
        /// <remarks>
        /// For example, if Order has triggered the process and the Context is Job Line Item, an e-mail for Job Line Item will be sent.
        /// </remarks>
        public ProductionMessageContext ProductionContext
        {
            get { return _productionContext; }
            set { Set(ref _productionContext, value, CommonProperties.ProductionContext); }
        }

        /// <summary>
        /// Defines what to be included in the message
        /// </summary>
        public ProductionMessageOptions MessageOptions
        {
            get { return _messageOptions; }
            set { Set(ref _messageOptions, value, CommonProperties.MessageOptions); }
        }
        #endregion

        #region Copiable Implementation
        /// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		/// <returns></returns>
		public override ActionConfiguration Copy()
		{
			// The trigger configuration database id is not carried into the copy. It has to be
			// assigned before the copy is stored against a trigger.
			var copy = new ProductionCommunicationAction
				{
                    MessageOptions = MessageOptions,
                    MessageType = MessageType,
                    ProductionContext = ProductionContext
				};
			return copy;
		}
		#endregion
	}
}
