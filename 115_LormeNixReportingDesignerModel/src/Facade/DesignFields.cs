using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.ReportEngine;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.BusinessEntities;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    /// <summary>
    /// represents a collection of indexed fields (columns) for a particular dataset. <see cref="DesignField"/>
    /// </summary>
    [Serializable]
    public class DesignFields : Dictionary<string, DesignField>
    {
        #region Fields (2)

        private BaseDesignItem _designParent;
        private Fields _rdlFields;

        #endregion Fields

        #region Constructors (1)

        internal DesignFields(BaseDesignItem parent, Fields rdlFields)
        {
            _designParent = parent;
            _rdlFields = rdlFields;

            // Build a sorted list of the unsorted rdl collection before filling the dictionary.
            // Fixes: Collection order of fields doesn't take Ordinal property into account
            var sortedFieldList = new List<Field>(this._rdlFields.Items.Count);
            foreach(string fieldName in _rdlFields.Items.Keys)
            {
                sortedFieldList.Add((Field)_rdlFields.Items[fieldName]);
            }

            // Sorted by ColumnNumber so that insertion order, and therefore Values enumeration and
            // XML output order, follow the column order rather than the engine collection's key
            // order.
            sortedFieldList.Sort(new FieldComparator());

            foreach(Field field in sortedFieldList)
            {
                // Fields with duplicate names overwrite each other; the later one in column order
                // wins.
                this[field.Name.Nm] = new DesignField(parent, field);
            }
        }

        #endregion Constructors

        #region Properties (1)

        internal bool IsPopulated
        {
            get
            {
                foreach (DesignField dField in Values)
                {
                    if (dField.IsPopulated)
                        return true;
                }
                return false;
            }
        }

        #endregion Properties

        #region Methods (3)

        internal void ToXml(XmlWriter writer)
        {
            bool bFieldsOpened = false;
            foreach (DesignField dField in Values)
            {
                if (dField.IsPopulated)
                {
                    if (!bFieldsOpened)
                    {
                        // The Fields element is opened lazily, so no empty element is written when
                        // no field has a name.
                        writer.WriteStartElement("Fields");
                        bFieldsOpened = true;
                    }
                    dField.ToXml(writer);
                }
            }
            if (bFieldsOpened)
                writer.WriteEndElement();
        }

        internal DesignField CreateDesignField(string fieldName)
        {
            // add the field to the RDLField collection   
            var defn = ObservableItem.CreateRDLFragment("<Field Name=\"" + System.Security.SecurityElement.Escape(fieldName) + "\" />");
            var rdlField = new Field(_designParent.GetOwnerReport(), _designParent.Link , defn);

            // The new field is not added to this dictionary or to the engine collection;
            // UpdateItemsDesignFields later syncs whatever this dictionary holds.
            return new DesignField(_designParent, rdlField);
        }

        #region Function to update the support items
        /// <summary>
        /// Function to update the support items, Sch named items and maintain the correct sequence of the fileds and called from the Edit dialog.
        /// </summary>
        internal void UpdateItemsDesignFields()
        {
            // The engine collection is rebuilt from this dictionary, so the order of Values
            // becomes the engine order as well.
            this._rdlFields.Items.Clear();

            DataSetDefn dataSetDef = (DataSetDefn)this._rdlFields.Parent;
            foreach (DesignField field in this.Values)
            {
                Field desginField = field.Link as Field;
                if (desginField != null)
                {
                    // When a field is renamed it triggers a call here BUT the DesignField still has the old Name
                    // whether or not the actual field has been updated or not. So we need to update the underlying
                    // RDL Field's so their names match.
                    desginField.RefreshField(dataSetDef);
                }
                // Keyed by the current design name. A null Link is still added as a null entry,
                // and a duplicate name throws from Add.
                this._rdlFields.Items.Add(field.Name, desginField);
            }
        }

        #endregion

        #endregion Methods


        internal class FieldComparator :IComparer<Field>
        {
            public int Compare(Field first,Field second)
            {
                // Subtraction is used as the comparison; it is correct only while the column
                // numbers' difference fits in an Int32.
                return first.ColumnNumber - second.ColumnNumber;
            }
        }
    }
}
