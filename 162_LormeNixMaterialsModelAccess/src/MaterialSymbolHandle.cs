/*
 * Holds an editable copy of one material symbol's display values (symbol id, stroke and fill
 * colour, scale, angle, line weight) under a fixed key. A handle is loaded either from a stored
 * provider or, for a new symbol, from defaults with no provider. Each setter raises a change
 * notification only when the value actually differs. Commit writes a fresh MaterialSymbol through
 * the provider's Update, or through the parent list's Insert when there is no provider, and the
 * transaction callback then adopts the returned provider and clears Altered.
 */
using System;
using LormeNix.Materials.Common.Sync;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess
{
    public sealed class MaterialSymbolHandle : HandleBase
    {
        /// <summary>
        /// Null until the symbol has been stored; a null provider makes Commit insert and makes
        /// GetChanges always report the handle.
        /// </summary>
        private IMaterialSymbolProvider _provider;

        private readonly MaterialSymbolKey _key;
        public MaterialSymbolKey Key
        {
            get { return _key; }
        }

        private System.Guid _symbolId;
        public System.Guid SymbolId
        {
            get
            {
                return _symbolId;
            }
            set
            {
                if (value == _symbolId)
                {
                    return;
                }

                _symbolId = value;
                OnPropertyChanged("SymbolId");
            }
        }

        private string _strokeColor;
        public string StrokeColor
        {
            get
            {
                return _strokeColor;
            }
            set
            {
                if (value == _strokeColor)
                {
                    return;
                }

                _strokeColor = value;
                OnPropertyChanged("StrokeColor");
            }
        }

        private string _fillColor;
        public string FillColor
        {
            get
            {
                return _fillColor;
            }
            set
            {
                if (value == _fillColor)
                {
                    return;
                }

                _fillColor = value;
                OnPropertyChanged("FillColor");
            }
        }

        private float _scale;
        public float Scale
        {
            get
            {
                return _scale;
            }
            set
            {
                if (value == _scale)
                {
                    return;
                }

                _scale = value;
                OnPropertyChanged("Scale");
            }
        }

        private float _angle;
        public float Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                if (value == _angle)
                {
                    return;
                }

                _angle = value;
                OnPropertyChanged("Angle");
            }
        }

        private int _lineWeight;
        public int LineWeight
        {
            get
            {
                return _lineWeight;
            }
            set
            {
                if (value == _lineWeight)
                {
                    return;
                }

                _lineWeight = value;
                OnPropertyChanged("LineWeight");
            }
        }

        /// <summary>
        /// A key-only handle starts with defaults and unaltered, yet it still counts as pending
        /// because it has no provider.
        /// </summary>
        public MaterialSymbolHandle(MaterialSymbolKey key)
        {
            _key = key;
            Initialize();
            Altered = false;
        }

        /// <summary>
        /// Fields are copied straight from the stored symbol, bypassing the setters, so loading
        /// raises no notifications.
        /// </summary>
        internal MaterialSymbolHandle(IMaterialSymbolProvider provider)
        {
            _provider = provider;
            MaterialSymbol materialSymbol = _provider.MaterialSymbol;
            _key = materialSymbol.Key;
            _symbolId = materialSymbol.SymbolId;
            _strokeColor = materialSymbol.StrokeColor;
            _fillColor = materialSymbol.FillColor;
            _scale = materialSymbol.Scale;
            _angle = materialSymbol.Angle;
            _lineWeight = materialSymbol.LineWeight;
        }

        /// <summary>
        /// Writes the defaults into the fields directly, so no change notifications fire: an empty
        /// symbol id, scale 1, angle 0 and line weight 1.
        /// </summary>
        private void Initialize()
        {
            _symbolId = Guid.Empty;
            _strokeColor = "#FF000000";
            _fillColor = "#00FFFFFF";
            _scale = 1;
            _angle = 0;
            _lineWeight = 1;
        }

        /// <summary>
        /// Goes through the setters, so only values that differ raise notifications; Altered is not
        /// touched here, and ApplyChanges sets it separately.
        /// </summary>
        public void Set(MaterialSymbol materialSymbol)
        {
            SymbolId = materialSymbol.SymbolId;
            StrokeColor = materialSymbol.StrokeColor;
            FillColor = materialSymbol.FillColor;
            Scale = materialSymbol.Scale;
            Angle = materialSymbol.Angle;
            LineWeight = materialSymbol.LineWeight;
        }

        /// <summary>
        /// Restores the stored values, or the defaults for an unstored handle, and leaves Altered
        /// as it is.
        /// </summary>
        internal void Rollback()
        {
            if (_provider != null)
            {
                Set(_provider.MaterialSymbol);
            }
            else
            {
                Initialize();
            }
        }

        internal IMaterialSymbolProvider Commit(Transaction transaction, IMaterialSymbolListProvider parentProvider, DataSyncInfo syncInfo)
        {
            IMaterialSymbolProvider returnProvider;
            // A stored, unaltered handle writes nothing and returns its existing provider, so the
            // collection's baseline keeps it; line weight is narrowed to short for the stored
            // symbol.
            if (Altered || _provider == null)
            {
                var materialSymbol = new MaterialSymbol(_key, _symbolId, _strokeColor, _fillColor, _scale, _angle, (short)_lineWeight);
                returnProvider = _provider != null ? _provider.Update(transaction.Provider, materialSymbol) : parentProvider.Insert(transaction.Provider, materialSymbol);
                syncInfo.SetHasChanges();
                // The handle adopts the returned provider and clears Altered only when the
                // transaction runs this callback, and a newly inserted handle stays provider-less
                // until then.
                transaction.AddCallback<IMaterialSymbolProvider>(OnCommitComplete, returnProvider);
            }
            else
            {
                returnProvider = _provider;
            }

            return returnProvider;
        }

        /// <summary>
        /// Uses the same test as Commit, so a non-null result means Commit would write this symbol.
        /// </summary>
        internal MaterialSymbol GetChanges()
        {
            return (Altered || _provider == null) ? new MaterialSymbol(_key, _symbolId, _strokeColor, _fillColor, _scale, _angle, (short)_lineWeight) : null;
        }

        private void OnCommitComplete(IMaterialSymbolProvider arg)
        {
            _provider = arg;
            Altered = false;
        }

        /// <summary>
        /// Empty when no symbol is chosen; otherwise the id, scale, angle and line weight joined by
        /// spaces, so scale 1, angle 0 and weight 1 give the id followed by "1 0 1". Colours are
        /// not included.
        /// </summary>
        public override string ToString()
        {
            return _symbolId == Guid.Empty ? string.Empty : string.Format("{0} {1} {2} {3}", _symbolId, _scale, _angle, _lineWeight);
        }
    }
}
