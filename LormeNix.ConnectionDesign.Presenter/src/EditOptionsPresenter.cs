using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using LormeNix.ConnectionDesign.Interfaces;
using LormeNix.ConnectionDesign.Objects;
using LormeNix.ConnectionDesign.View;

namespace LormeNix.ConnectionDesign.Presenter
{
    /// <summary>
    /// Shows the options, collections or standard connections to edit in an options editor. The edits
    /// are made in place; a dialog closed other than with OK puts back what was there before.
    /// </summary>
    public class EditOptionsPresenter
    {
        private readonly List<Action> _restores = new List<Action>();

        public EditOptionsPresenter(EditOptionsControl view, StandardConnectionCollection standardConnections,
            LoadingConditionCollection loadingConditions, ConnectionConstructCollection connectionConstructs,
            MANAGED_CTRY_CODE country, bool selectionOnly)
        {
            Edit(view, standardConnections, standardConnections.Copy, (StandardConnectionCollection)standardConnections.Clone());
        }

        public EditOptionsPresenter(EditOptionsForm view, ConnectionOptions buttConnectionOptions, ConnectionOptions crossConnectionOptions, Guid facilityId)
        {
            Keep(buttConnectionOptions.Copy, new ConnectionOptions(buttConnectionOptions));
            Keep(crossConnectionOptions.Copy, new ConnectionOptions(crossConnectionOptions));
            view.EditOptionsControl.ShowItems(new[] { buttConnectionOptions, crossConnectionOptions });
            view.FormClosing += FormClosing;
        }

        public EditOptionsPresenter(EditOptionsControl view, LoadingConditionCollection loadingConditions, StandardConnectionCollection standardConnections)
        {
            Edit(view, loadingConditions, loadingConditions.Copy, (LoadingConditionCollection)loadingConditions.Clone());
        }

        public EditOptionsPresenter(EditOptionsControl view, ConnectionConstructCollection connectionConstructs, StandardConnectionCollection standardConnections)
        {
            Edit(view, connectionConstructs, connectionConstructs.Copy, (ConnectionConstructCollection)connectionConstructs.Clone());
        }

        public EditOptionsPresenter(EditOptionsControl view, ProductTypeUsageCollection productTypeUsages, MANAGED_CTRY_CODE country)
        {
            Edit(view, productTypeUsages, productTypeUsages.Copy, (ProductTypeUsageCollection)productTypeUsages.Clone());
        }

        public EditOptionsPresenter(EditOptionsControl view, FactoryFitProductCollection factoryFitProducts, MANAGED_CTRY_CODE country)
        {
            Edit(view, factoryFitProducts, factoryFitProducts.Copy, (FactoryFitProductCollection)factoryFitProducts.Clone());
        }

        public EditOptionsPresenter(EditOptionsControl view, ConnectionOptions connectionOptions, Guid facilityId)
        {
            Keep(connectionOptions.Copy, new ConnectionOptions(connectionOptions));
            view.ShowItems(new[] { connectionOptions });
        }

        /// <summary>
        /// Puts the edited objects back as they were unless the dialog was closed with OK.
        /// </summary>
        public void FormClosing(object sender, FormClosingEventArgs e)
        {
            Form form = sender as Form;
            if (form == null || form.DialogResult != DialogResult.OK)
            {
                _restores.ForEach(restore => restore());
            }
        }

        private void Edit<T>(EditOptionsControl view, T items, Action<T> copy, T saved) where T : IEnumerable
        {
            Keep(copy, saved);
            view.ShowItems(items);
        }

        private void Keep<T>(Action<T> copy, T saved)
        {
            _restores.Add(() => copy(saved));
        }
    }
}
