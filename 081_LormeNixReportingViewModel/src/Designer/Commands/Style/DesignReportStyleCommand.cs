/*
 * Enables a style command only when the design item is not a section band and the local styles
 * list holds at least one descriptor. It stores its UIDisplayType in a settings stream as the enum
 * member name, so Save and Restore must keep the same format.
 */
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.ViewModel.Commands;
using LormeNix.Reporting.ViewModel.Designer;
using System;
using System.IO;

namespace LormeNix.Reporting.ViewModel.Designer.Commands.Style
{
    public class DesignReportStyleCommand<T> : DesignStyleUICommand<T> where T : DesignItemViewModel
    {
        public DesignReportStyleCommand(T viewModel) 
            : base(viewModel)
        {
        }

        public override bool CanExecute(object parameter)
        {
            LocalStylesViewModel localStylesVM = ViewModel.DesignerViewModel.DesignerMainViewModel.LocalStylesViewModel;
            return !ViewModel.Item.IsSectionBand && localStylesVM.CurrentDescriptors.Count > 0;

        }

        #region ISettingFile Members

        protected override void Restore(BinaryReader reader)
        {
            // Enum.Parse throws when the stored text names no UIDisplayType member, for example a
            // member that has since been renamed.
            UIDisplayType = (UIDisplayType)Enum.Parse(typeof(UIDisplayType), reader.ReadString());
        }

        protected override void Save(BinaryWriter writer)
        {
            writer.Write(UIDisplayType.ToString());
        }

        #endregion
    }
}
