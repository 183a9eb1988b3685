using System;
using LormeNix.DisplayProperties;

namespace LormeNix.JobManSettings
{
    /// <summary>
    /// Displays Infomation.
    /// </summary>
    [Serializable]
    public class DisplayInfo : ICloneable
    {
        private DisplayFlags _displayFlags;
        
        private bool _isHeaderAtPageTop;
        private bool _isSuppressLoadingErrorMessages;
        private int _showHangerAs;
        private ToeNailBearingDisplay _displayToeNailTcBc;

        /// <summary>
        /// Gets or sets the display flags.
        /// </summary>
        /// <value>
        /// The display flags.
        /// </value>
        public DisplayFlags DisplayFlags { get => _displayFlags; set => _displayFlags = value; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is header at page top.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is header at page top; otherwise, <c>false</c>.
        /// </value>
        public bool IsHeaderAtPageTop { get => _isHeaderAtPageTop; set => _isHeaderAtPageTop = value; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is suppress loading error messages.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is suppress loading error messages; otherwise, <c>false</c>.
        /// </value>
        public bool IsSuppressLoadingErrorMessages { get => _isSuppressLoadingErrorMessages; set => _isSuppressLoadingErrorMessages = value; }

        /// <summary>
        /// Gets or sets the show hanger as.
        /// </summary>
        /// <value>
        /// The show hanger as.
        /// </value>
        public int ShowHangerAs { get => _showHangerAs; set => _showHangerAs = value; }

        /// <summary>
        /// Gets or sets the display toe nail tc BC.
        /// </summary>
        /// <value>
        /// The display toe nail tc BC.
        /// </value>
        public ToeNailBearingDisplay DisplayToeNailTcBc { get => _displayToeNailTcBc; set => _displayToeNailTcBc = value; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayInfo"/> class.
        /// </summary>
        public DisplayInfo()
        {
            // The constructor and a later reset share the same defaults.
            Initialize();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public void Initialize()
        {
            // A new flags object replaces the old one, so a DisplayFlags reference taken before a
            // reset no longer belongs to this instance.
            DisplayFlags = new DisplayFlags();

            IsHeaderAtPageTop = false;
            IsSuppressLoadingErrorMessages = false;
            ShowHangerAs = 0;
            DisplayToeNailTcBc = ToeNailBearingDisplay.Both;
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public virtual object Clone()
        {
            var info = (DisplayInfo)MemberwiseClone();
            // MemberwiseClone leaves the clone pointing at this instance's DisplayFlags object, so
            // the flags are cloned too, and editing the copy's flags doesn't change this
            // instance's.
            info.DisplayFlags = (DisplayFlags)DisplayFlags.Clone();
            return info;
        }

        #endregion

        /// <summary>
        /// Copies the specified from.
        /// </summary>
        /// <param name="from">From.</param>
        public virtual void Copy(DisplayInfo from)
        {
            // A null source or copying onto itself leaves every setting as it is.
            if (from == null || this == from)
            {
                return;
            }

            // from.DisplayFlags is copied into this instance's own flags object rather than
            // assigned, so the two instances never end up sharing one DisplayFlags object.
            DisplayFlags.Copy(from.DisplayFlags);
            IsHeaderAtPageTop = from.IsHeaderAtPageTop;
            IsSuppressLoadingErrorMessages = from.IsSuppressLoadingErrorMessages;
            ShowHangerAs = from.ShowHangerAs;
            DisplayToeNailTcBc = from.DisplayToeNailTcBc;
        }

    }
}
