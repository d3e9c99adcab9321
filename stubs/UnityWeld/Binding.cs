// Stand-in for UnityWeld's binding attributes and adapter interface. There is no binding engine:
// the host calls a view model as a view's bindings would.
using System;

namespace UnityWeld.Binding
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Method)]
    public sealed class BindingAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AdapterAttribute : Attribute
    {
        public Type InputType { get; }
        public Type OutputType { get; }

        public AdapterAttribute(Type fromType, Type toType)
        {
            InputType = fromType;
            OutputType = toType;
        }
    }

    public class AdapterOptions { }

    public interface IAdapter
    {
        object Convert(object valueIn, AdapterOptions options);
    }
}
