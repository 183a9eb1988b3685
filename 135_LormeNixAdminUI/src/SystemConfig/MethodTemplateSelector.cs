/*
 * A WPF DataTemplateSelector whose private fields hold the string keys of five cell data templates
 * and three fixed Guid values, with an empty parameterless constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LormeNix.Common.BusinessEntities;
using LormeNix.Foundation.Utilities;

namespace LormeNix.Admin.UI.SystemConfig
{
    public class MethodTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each constant holds one template key string; the underscore prefix is part of the key
        /// and has to stay as written.
        /// </summary>
        private const string LookupValueComboBoxCellTemplate = "_lookupValueComboBoxCellTemplate";
        private const string ValueTextBoxCellTemplate = "_valueDataTemplate";
        private const string EntityTypesDataTemplate = "_entityTypesDataTemplate";
        private const string MatCatDataTemplate = "_matCatDataTemplate";
        private const string BooleanTemplate = "_booleanDataTemplate";
        private Guid _entityTypeGuid = new Guid("CE5182D8-CB7F-491A-9401-F7FE29B13F69");
        private Guid _matCatGuid = new Guid("A851F6AB-3D19-4C04-AEE2-60A20D8F9516");
        private Guid _specialOrderGuid = new Guid("389796ee-5735-4500-87f1-2a25b968a30b");

        public MethodTemplateSelector()
        {
        }
    }
}
