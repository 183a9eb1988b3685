/*
 * Forwards grid behavior settings to the DevExpress GridOptionsBehavior passed to the constructor,
 * reading and writing each value on that object with no local copy. Boolean options pass through
 * unchanged. AllowFixedGroups and EditorShowMode are converted between LormeNix and DevExpress
 * enums in both directions. Because only the reference is kept, several wrappers around one
 * options object see each other's writes.
 */
using DevExpress.XtraGrid.Views.Grid;
using LormeNix.DevEx.Structure.Enums;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridOptionsBehavior
    {
        private GridOptionsBehavior _wrappedGridOptionsBehavior;

        public LormeNixDevExGridOptionsBehavior(GridOptionsBehavior behavior)
        {
            _wrappedGridOptionsBehavior = behavior;
        }

        /// <summary>
        /// DevExpress DefaultBoolean has three values (True, False, Default), so this is not a
        /// plain bool. Values go through DefaultBooleanConverter in both directions.
        /// </summary>
        public LormeNixDevExDefaultBoolean AllowFixedGroups
        {
            get { return DefaultBooleanConverter.ConvertFromDevExpress(_wrappedGridOptionsBehavior.AllowFixedGroups); }
            set { _wrappedGridOptionsBehavior.AllowFixedGroups = DefaultBooleanConverter.ConvertFromLormeNix(value); }
        }

        public bool AutoPopulateColumns
        {
            get { return _wrappedGridOptionsBehavior.AutoPopulateColumns; }
            set { _wrappedGridOptionsBehavior.AutoPopulateColumns = value; }
        }

        /// <summary>
        /// EditorShowModeEnumConverter handles both directions.
        /// </summary>
        public LormeNixDevExEditorShowMode EditorShowMode
        {
            get { return EditorShowModeEnumConverter.ConvertFromDevExpress(_wrappedGridOptionsBehavior.EditorShowMode); }
            set { _wrappedGridOptionsBehavior.EditorShowMode = EditorShowModeEnumConverter.ConvertFromLormeNix(value); }
        }

        public bool Editable
        {
            get { return _wrappedGridOptionsBehavior.Editable; }
            set { _wrappedGridOptionsBehavior.Editable = value; }
        }

        public bool ImmediateUpdateRowPosition
        {
            get { return _wrappedGridOptionsBehavior.ImmediateUpdateRowPosition; }
            set { _wrappedGridOptionsBehavior.ImmediateUpdateRowPosition = value; }
        }

        public bool KeepFocusedRowOnUpdate
        {
            get { return _wrappedGridOptionsBehavior.KeepFocusedRowOnUpdate; }
            set { _wrappedGridOptionsBehavior.KeepFocusedRowOnUpdate = value; }
        }

        public bool AutoExpandAllGroups
        {
            get { return _wrappedGridOptionsBehavior.AutoExpandAllGroups; }
            set { _wrappedGridOptionsBehavior.AutoExpandAllGroups = value; }
        }
    }
}
