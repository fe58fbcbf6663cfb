// Stand-in for the Android platform (Java.Lang): not the real SDK; see README.
using System;

namespace Java.Lang
{
    public partial class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing releases nothing in this stub, while in Xamarin.Android it frees the reference
        /// to the Java-side object.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        // An int held where Java wants an object (view tags).
        public static implicit operator Object(int value) => new Boxed(value);
        public static explicit operator int(Object value) =>
            value is Boxed lBoxed ? Convert.ToInt32(lBoxed.Value) : throw new InvalidCastException();

        internal sealed partial class Boxed : Object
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

    public partial class Exception : System.Exception
    {
        public Exception(string message) : base(message) { }
    }

    public partial class Class : Object
    {
        Class(Type type) { Type = type; }

        internal Type Type { get; }
        public string Name => Type.FullName;

        public static Class FromType(Type type) => new Class(type);
    }
}
