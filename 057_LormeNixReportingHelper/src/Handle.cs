/*
 * Pins a value with a pinned GCHandle so that its fixed address can be passed to native code, and
 * frees the pin on Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace LormeNix.Reporting.Helper
{
    public class Handle<T> : IDisposable
    {
        public Handle(T value)
        {
            this._value = value;
            this._handle = GCHandle.Alloc(value, GCHandleType.Pinned);
            this._pointer = this._handle.AddrOfPinnedObject();
        }

        public IntPtr Pointer
        {
            get { return this._pointer; }
        }

        /// <summary>
        /// The same address as Pointer, as a 64-bit number; it is valid only until Dispose.
        /// </summary>
        public long Address
        {
            get { return this._pointer.ToInt64(); }
        }

        private IntPtr _pointer;

        public T Value
        {
            get { return this._value; }
        }

        public void Dispose()
        {
            this._handle.Free();
        }

        private T _value;
        private GCHandle _handle;
    }
}
