/*
 * Implements ILoadComponent for one component of a connection load: its component type, whether it
 * is active, its duration, and its start and end values. The interface stores the type as int and
 * casts it to and from LoadComponentTypeEnum. hasEndValue is a flag only; EndValue returns
 * endValue whatever the flag holds.
 */
using QualaRio.Interfaces;
using AlveRen;
using System;

namespace QualaRio.Connections
{
    [Serializable]
    public class ConnectionLoadComponent : QualaRio.Interfaces.ILoadComponent
    {
        public string DefaultKey { get; set; }
        /// <summary>
        /// The int passed in through the interface is cast straight to LoadComponentTypeEnum.
        /// </summary>
        int QualaRio.Interfaces.ILoadComponent.loadComponentTypeEnum
        {
            get { return (int)this.loadComponentTypeEnum; }
            set { this.loadComponentTypeEnum = (AlveRen.LoadComponentTypeEnum)value; }
        }
        public LoadComponentTypeEnum loadComponentTypeEnum { get; set; }
        bool QualaRio.Interfaces.ILoadComponent.isActiveLoad
        {
            get { return this.isActiveLoad; }
            set { this.isActiveLoad = value; }
        }
        public bool isActiveLoad { get; set; }
        public double duration { get; set; }
        double QualaRio.Interfaces.ILoadComponent.Duration()
        {
            return this.duration;
        }

        string QualaRio.Interfaces.ILoadComponent.DefaultKey
        {
            get { return this.DefaultKey; }
        }

        /// <summary>
        /// Public methods matching the interface's start-value accessors; both read and write the
        /// startValue property.
        /// </summary>
        public double StartValue()
        {
            return this.startValue;
        }
        public void SetStartValue(double value)
        {
            this.startValue = value;
        }

        bool ILoadComponent.hasEndValue
        {
            get { return this.hasEndValue; }
            set { this.hasEndValue = value; }
        }
        public bool hasEndValue { get; set; }
        public double startValue { get; set; }
        public double endValue { get; set; }

        /// <summary>
        /// The end value is returned whether or not hasEndValue is set.
        /// </summary>
        double ILoadComponent.EndValue()
        {
            return this.endValue;
        }

        void ILoadComponent.SetEndValue(double value)
        {
            this.endValue = value;
        }
    }
}
