/*
 * Backs a dialog that lists where a Constant is used and shows an in-use or not-in-use message for
 * it. Initialize must run first: it sets the title, stores the constant, asks the
 * ConstantManagerBC found through ManagerBCMapper for the items tied to that constant, and builds
 * the OK command. Until then Title, OKCommand and the usage list are null. IsDelete and IsView
 * read the inherited Mode so the view can choose which message to show.
 */
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities.OperationsCostsManagement;
using LormeNix.Administration.BusinessManagers.OperationsCostsManagement;
using LormeNix.Administration.Resources;
using LormeNix.Foundation.UI.ViewModel;
using LormeNix.Infrastructure.ManagerBC;
using Prism.Commands;

namespace LormeNix.Admin.UI.Dialogs
{
    public class ConstantUsageViewModel : EmptyViewModel
    {
        private readonly IAdminController _controller;

        /// <summary>
        /// Holds the associated items returned by the manager; the setter lets callers replace the
        /// list, which the in-use message then reads.
        /// </summary>
        private CompositeCollection _constantUsages;
        private ICommand _closeUsingListCommand;
        private Constant _constant;
        private string _title;

        public ConstantUsageViewModel(IAdminController controller)
        {
            _controller = controller;
        }

        public string Title
        {
            get { return _title; }
        }

        public CompositeCollection ConstantUsageView
        {
            get { return _constantUsages; }
            set { _constantUsages = value; }
        }

        public string ConstantUsageMessage
        {
            get
            {
                var message = string.Empty;
                // Before Initialize stores a constant, the message stays empty.
                if (_constant != null)
                {
                    // _constantUsages stays null when no manager is registered; like an empty
                    // list, that gives the not-in-use message.
                    if (_constantUsages != null && _constantUsages.Count > 0)
                    {
                        message = _constant.Name + Resource.Msg_Constant_In_Use;
                    }
                    else
                    {
                        message = _constant.Name + Resource.Msg_Constant_Not_In_Use;
                    }
                }

                return message;
            }
        }

        public string ConstantDeleteUsageMessage
        {
            get
            {
                var message = string.Empty;
                // Reads _constant without a null check, so it relies on Initialize having run.
                message = _constant.Name + Resource.Msg_Delete_In_Use_Constant;
                return message;
            }
        }

        public bool IsDelete
        {
            get { return Mode == Mode.Delete; }
        }

        public bool IsView
        {
            get { return Mode == Mode.View; }
        }

        public ICommand OKCommand
        {
            get { return _closeUsingListCommand; }
        }

        public void Initialize(Constant constant)
        {
            _title = LormeNix.Infrastructure.Resources.Resource.Constant_InUsage_Title;

            _constant = constant;
            // The mapper may return no manager; the null check then leaves the usage list null.
            var constantManagerBC = ManagerBCMapper.Instance.GetManagerBC<ConstantManagerBC, Constant>();
            if (constantManagerBC != null)
            {
                _constantUsages = constantManagerBC.GetAssociateItemsToConstant(_constant);
            }

            // The command parameter is ignored; running the command calls the inherited
            // OnRequestClose.
            _closeUsingListCommand = new DelegateCommand<object>(close => OnRequestClose());
        }
    }
}
