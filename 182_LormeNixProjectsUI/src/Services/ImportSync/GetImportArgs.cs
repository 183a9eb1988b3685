/*
 * Shows the dialogs that gather user input for three imports: a model import window, a
 * multi-select file picker for truss files, and a TL import view. The two windows come from
 * factories passed to the constructor. Each dialog is owned by the currently active window. Every
 * method returns a tuple whose ok flag comes from the dialog result, with null treated as cancel.
 * The other values are filled in even when ok is false, so callers must check ok before using
 * them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using LormeNix.Administration.BusinessEntities.BusinessOrganizationConfiguration;
using LormeNix.Common.UI.Services;
using LormeNix.Fusion.Model;
using LormeNix.Infrastructure.Entity;
using LormeNix.Projects.UI.Dialogs;
using LormeNix.ProjectManagement.BusinessManagers.Financials;
using LormeNix.ProjectManagement.Resources;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;


namespace LormeNix.Projects.UI.Services.ImportSync
{
   public class GetImportArgs : DialogService, IGetImportArgs
   {
      /// <summary>
      /// The factory takes the structure, the facility, the shell id and the order transaction's
      /// alternate-design-path flag, in that order.
      /// </summary>
      private readonly Func<Structure, Facility, Guid, bool, ImportModelWindow> _importModelWindowCreator;
      private readonly Func<Structure, ImportTLView> _importTLViewCreator;

      public GetImportArgs(Func<Structure, Facility, Guid, bool, ImportModelWindow> importModelWindowCreator,
      Func<Structure, ImportTLView> importTLViewCreator)
      {
         _importModelWindowCreator = importModelWindowCreator;
         _importTLViewCreator = importTLViewCreator;
      }

      public (bool ok, ImportModelArgs importModelArgs) GetImportModelArgs(Structure structure,
      OrderTransaction orderTransaction,
      IPricingEngine pricingEngine, Facility facility, Guid shellId)
      {
         var window = _importModelWindowCreator(structure, facility, shellId, orderTransaction.UseAlternateDesignPath);

         window.Owner = FindActiveWindow();
         // ShowDialog returns bool?, and closing without a result gives null, which is mapped to
         // false here.
         var ok = window.ShowDialog() ?? false;
         var viewModel = window.ViewModel;
         // The system-wide setting overrides the user, so copy-only mode applies whenever either
         // the setting or the checkbox is on.
         var copyDesignArtifactsOnly =
            ApplicationModel.SystemSetting.OnlyCopyDesignArtifactsOnImport || viewModel.CopyModelFilesOnly;
         // The arguments are assembled from the view model whether or not the dialog was
         // confirmed.
         var args = new ImportModelArgs(orderTransaction, structure, viewModel.ImportPattern, pricingEngine,
         copyDesignArtifactsOnly, viewModel.MoveModel, viewModel.FullModelName,
         viewModel.ImportPatternUCViewModel.XML, shellId);
         return (ok, args);
      }

      public (bool ok, IEnumerable<string> truss) GetImportTrussArgs(string folderPath)
      {
         // The resource format string is filled with the truss extension pattern, the PCL
         // extension pattern and an all-files pattern, in that order.
         var fileFilter = string.Format(Resource.FileFilter_ImportTruss,
         $"*{Resource.ImportTruss_TrussFileExtension}",
         $"*{Resource.ImportTruss_PCLFileExtension}",
             "*.*");

         // Multiselect lets several truss files come back at once through FileNames, and the
         // picker opens in the caller's folder.
         var openFileDialog = new OpenFileDialog { Filter = fileFilter, Multiselect = true, InitialDirectory = folderPath };
         var ok = openFileDialog.ShowDialog(FindActiveWindow()) ?? false;

         return (ok, openFileDialog.FileNames);
      }

      public (bool ok, string mModFileName, string tlsFileName) GetImportTLArgs(Structure structure)
      {
         var window = _importTLViewCreator(structure);

         window.Owner = FindActiveWindow();
         var ok = window.ShowDialog() ?? false;
         // The second string in the returned tuple holds the view model's MMDLFileLocation and the
         // third holds TLFileLocation, so callers should match on position.
         var mModPath = window.ViewModel.TLFileLocation;
         var tlsPath = window.ViewModel.MMDLFileLocation;
         return (ok, tlsPath, mModPath);
      }

   }


}
