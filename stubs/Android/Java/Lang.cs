// Stand-in for the Android platform (Java.Lang): not the real SDK; see README.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object : IDisposable, IJavaObject
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { }

        public IntPtr Handle => IntPtr.Zero;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }

        public static implicit operator Object(bool value) => new Boxed(value);
        public static implicit operator Object(int value) => new Boxed(value);
        public static implicit operator Object(long value) => new Boxed(value);
        public static implicit operator Object(float value) => new Boxed(value);
        public static implicit operator Object(double value) => new Boxed(value);
        public static implicit operator Object(string value) => value == null ? null : new String(value);

        public static explicit operator bool(Object value) => Convert.ToBoolean(Unbox(value));
        public static explicit operator int(Object value) => Convert.ToInt32(Unbox(value));
        public static explicit operator long(Object value) => Convert.ToInt64(Unbox(value));
        public static explicit operator float(Object value) => Convert.ToSingle(Unbox(value));
        public static explicit operator double(Object value) => Convert.ToDouble(Unbox(value));
        public static explicit operator string(Object value) => value?.ToString();

        static object Unbox(Object value)
        {
            if (value is Boxed lBoxed) return lBoxed.Value;
            if (value is String lString) return lString.ToString();
            throw new InvalidCastException();
        }

        // A .NET value wrapped for a Java.Lang.Object slot (tags, adapters).
        internal sealed class Boxed : Object
        {
            public Boxed(object value) { Value = value; }
            public object Value { get; }
            public override string ToString() => Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
            public override bool Equals(object obj) => obj is Boxed b && Equals(Value, b.Value);
            public override int GetHashCode() => Value?.GetHashCode() ?? 0;
        }
    }

    public partial interface ICharSequence
    {
    }

    public partial class String : Object, ICharSequence
    {
        readonly string _value;

        public String(string value) { _value = value ?? ""; }

        public override string ToString() => _value;
        public override bool Equals(object obj) => obj is String s && s._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
    }

    public partial interface IRunnable
    {
        void Run();
    }

    public partial class Runnable : Object, IRunnable
    {
        readonly Action _action;

        public Runnable(Action action) { _action = action; }

        public virtual void Run() => _action?.Invoke();
    }

    public partial class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public partial class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public partial class Class : Object
    {
        public Class(Type type) { Type = type; }

        public Type Type { get; }
        public string Name => Type.FullName;
        public string SimpleName => Type.Name;

        public static Class FromType(Type type) => new Class(type);
    }
}
