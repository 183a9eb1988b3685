/*
 * Backs an editor for the email delivery target of a DeliveryDefinition. The constructor wraps six
 * email properties of the entity in text-input helpers, and sorts the incoming context symbols
 * into three lists: address, subject and body. When a symbol is inserted into a field, that
 * field's helper turns it into a token with DeliveryDefinitionManagerBC.CreateSymbolToken. Address
 * fields that can hold several addresses append the token after a comma. Validate refreshes the
 * shared Errors collection from DeliveryDefinitionBC.ValidateEmailTarget, while CanClose never
 * blocks closing.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessLogic.Output;
using LormeNix.Reporting.ReportEngine.DataContext;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.View;
using LormeNix.Infrastructure.Entity;

namespace LormeNix.Reporting.ViewModel.Viewer
{
    /// <summary>
    /// View model for configure email target view.
    /// </summary>
    public class ConfigureEmailDeliveryTargetUCViewModel : BaseViewModel<DeliveryDefinition>
    {
        //Fields
        private TextInputFieldHelper _emailToField;
        /// <summary>
        /// Each helper is bound to one named property of Entity, so edits made through it land on
        /// the same DeliveryDefinition this view model wraps.
        /// </summary>
        private TextInputFieldHelper _emailCCField;
        private TextInputFieldHelper _emailSenderField;
        private TextInputFieldHelper _emailReplyToField;
        private TextInputFieldHelper _emailSubjectField;
        private TextInputFieldHelper _emailMessageBodyField;
        /// <summary>
        /// These lists are filled once in the constructor and exposed only through read-only
        /// properties.
        /// </summary>
        private List<DataContextSymbol> _emailAddressContextSymbols;
        private List<DataContextSymbol> _emailSubjectContextSymbols;
        private List<DataContextSymbol> _emailBodyContextSymbols;

        /// <summary>
        /// Initializes a new instance of the ConfigureEmailDeliveryTargetUCViewModel class.
        /// </summary>
        public ConfigureEmailDeliveryTargetUCViewModel(DeliveryDefinition deliveryDefinition, ICollection<DataContextSymbol> contextSymbols)
            : base(deliveryDefinition, EditMode.Edit)
        {
            // To and CC pass false, so they are treated as multi-address fields: inserted symbols
            // go in at the cursor, and a non-blank field gets a comma-separated append.
            _emailToField = new EmailAddressInputFieldHelper(Entity, 
                                                             "EmailTo",
                                                             false);
            _emailCCField = new EmailAddressInputFieldHelper(Entity, 
                                                             "EmailCC", 
                                                             false);
            // Sender and ReplyTo pass true, so they hold a single address: inserting a symbol
            // overwrites the whole field and selects the new token, with no comma handling.
            _emailSenderField = new EmailAddressInputFieldHelper(Entity, 
                                                                 "EmailSender", 
                                                                 true);
            _emailReplyToField = new EmailAddressInputFieldHelper(Entity, 
                                                                  "EmailReplyTo", 
                                                                  true);
            // Subject and body use the plain helper with selectOnInsert false, so symbols are
            // inserted at the cursor and the cursor advances past them.
            _emailSubjectField = new EmailInputFieldHelper(Entity, 
                                                           "EmailSubject", 
                                                           false);
            _emailMessageBodyField = new EmailInputFieldHelper(Entity, 
                                                               "EmailMessageBody", 
                                                               false);
            // The lists are created before the null check, so the symbol properties return empty
            // collections rather than null when no symbols are supplied.
            _emailAddressContextSymbols = new List<DataContextSymbol>();
            _emailSubjectContextSymbols = new List<DataContextSymbol>();
            _emailBodyContextSymbols = new List<DataContextSymbol>();

            if (contextSymbols != null
                && contextSymbols.Count > 0)
            {
                foreach (DataContextSymbol symbol in contextSymbols)
                {
                    // Only RuntimeSymbol instances are sorted. Other DataContextSymbol kinds, and
                    // runtime types other than the three listed, are silently dropped. Each symbol
                    // lands in at most one list, and duplicates in the input are kept as
                    // duplicates.
                    RuntimeSymbol runtimeSymbol = symbol as RuntimeSymbol;

                    if (runtimeSymbol != null)
                    {
                        switch (runtimeSymbol.Type)
                        {
                            case RuntimeSymbolType.EmailAddress:
                                _emailAddressContextSymbols.Add(runtimeSymbol);
                                break;
                            case RuntimeSymbolType.EmailSubject:
                                _emailSubjectContextSymbols.Add(runtimeSymbol);
                                break;
                            case RuntimeSymbolType.EmailBody:
                                _emailBodyContextSymbols.Add(runtimeSymbol);
                                break;
                        }
                    }
                }
            }
        }

        #region Properties 
        /// <summary>
        /// "To" field.
        /// </summary>
        public TextInputFieldHelper EmailToField
        {
            get { return _emailToField; }
        }

        /// <summary>
        /// "CC" field.
        /// </summary>
        public TextInputFieldHelper EmailCCField
        {
            get { return _emailCCField; }
        }

        /// <summary>
        /// "Sender" field.
        /// </summary>
        public TextInputFieldHelper EmailSenderField
        {
            get { return _emailSenderField; }
        }

        /// <summary>
        /// "Reply To" field.
        /// </summary>
        public TextInputFieldHelper EmailReplyToField
        {
            get { return _emailReplyToField; }
        }

        /// <summary>
        /// "Subject" field.
        /// </summary>
        public TextInputFieldHelper EmailSubjectField
        {
            get { return _emailSubjectField; }
        }

        /// <summary>
        /// "Message Body" field.
        /// </summary>
        public TextInputFieldHelper EmailMessageBodyField
        {
            get { return _emailMessageBodyField; }
        }

        /// <summary>
        /// Data context symbols for email address fields.
        /// </summary>
        public ICollection<DataContextSymbol> EmailAddressContextSymbols
        {
            get { return _emailAddressContextSymbols; }
        }

        /// <summary>
        /// Runtime symbols for the subject field.
        /// </summary>
        public ICollection<DataContextSymbol> EmailSubjectContextSymbols
        {
            get { return _emailSubjectContextSymbols; }
        }

        /// <summary>
        /// Runtime symbols for the message body field.
        /// </summary>
        public ICollection<DataContextSymbol> EmailBodyContextSymbols
        {
            get { return _emailBodyContextSymbols; }
        }

        /// <summary>
        /// Maximum length of an email address field.
        /// </summary>
        public int EmailAddressMaximumLength
        {
            // A fixed value for every instance; it does not depend on the entity or on which
            // address field is being edited.
            get { return 254; }
        }
        #endregion 

        #region Service Methods

        /// <summary>
        /// Controls whether this view can close.
        /// </summary>
        /// <param name="closeResult"></param>
        /// <returns></returns>
        public override bool CanClose(bool closeResult)
        {
            // Closing is allowed whatever closeResult is, even while Errors still holds broken
            // rules.
            return true;
        }

        /// <summary>
        /// Performs business rule validation.
        /// </summary>
        public override void Validate()
        {
            // The entity is passed in both of the first two argument positions, with null for the
            // third.
            var brokenRules = DeliveryDefinitionBC.ValidateEmailTarget(Entity, Entity, null);

            // Errors is cleared before the new rules are added, so a rule fixed since the last
            // validation disappears instead of lingering.
            Errors.Clear();
            Errors.AddRange(brokenRules.ToArray());
        }

        #endregion

        #region Handle To Field Input
        /// <summary>
        /// Helper for the subject and body fields. With selectOnInsert true it would overwrite the
        /// selection and select the token, but both instances here pass false.
        /// </summary>
        private class EmailInputFieldHelper : TextInputFieldHelper
        {
            public EmailInputFieldHelper(DeliveryDefinition source, string propertyName, bool selectOnInsert)
                : base(source, propertyName, selectOnInsert ? TextInsertionMode.OverwriteSelectionAndSelect : TextInsertionMode.InsertAtCursorAndAdvance)
            {
            }

            protected override string TextFromInsertCommandParameter(object parameter)
            {
                DataContextSymbol symbol = parameter as DataContextSymbol;

                // A command parameter that is not a DataContextSymbol gives null instead of a
                // token.
                if (symbol == null)
                    return null;

                return DeliveryDefinitionManagerBC.CreateSymbolToken(symbol);
            }
        }

        /// <summary>
        /// Helper for address fields. The insertion mode and the comma logic below both depend on
        /// whether the field holds a single address.
        /// </summary>
        private class EmailAddressInputFieldHelper : TextInputFieldHelper
        {
            private bool _isSingleAddress;

            public EmailAddressInputFieldHelper(DeliveryDefinition source, string propertyName, bool isSingleAddress)
                : base(source, propertyName, isSingleAddress ? TextInsertionMode.OverwriteFieldAndSelect : TextInsertionMode.InsertAtCursorAndAdvance)
            {
                _isSingleAddress = isSingleAddress;
            }

            protected override string TextFromInsertCommandParameter(object parameter)
            {
                DataContextSymbol symbol = parameter as DataContextSymbol;

                if (symbol == null)
                    return null;
                
                string symbolToken = DeliveryDefinitionManagerBC.CreateSymbolToken(symbol);

                string currentFieldValue = this.FieldValue;

                //For fields that allow multiple selections, add a comma safely if needed.
                if (_isSingleAddress || 
                    string.IsNullOrWhiteSpace(currentFieldValue))
                {
                    return symbolToken;
                }

                // Moving the caret to the end with a zero-length selection makes the
                // comma-prefixed token append after the existing addresses. Without this it could
                // land inside an address at the current cursor, or replace selected text.
                SelectionStart = currentFieldValue.Length;
                SelectionLength = 0;
                return ", " + symbolToken;

            }
        }
        #endregion Handel To Field Input
    }
}
