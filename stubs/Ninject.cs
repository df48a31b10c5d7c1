// Stand-in for Ninject (not served on NuGet): a kernel that builds a type through its binding,
// or an unbound class through its constructor with each parameter built the same way.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ninject
{
    public interface IKernel : IDisposable
    {
        Binding<T> Bind<T>();

        object TryGet(Type type);
    }

    public class Binding<T>
    {
        private readonly Dictionary<Type, Func<IKernel, object>> bindings;

        internal Binding(Dictionary<Type, Func<IKernel, object>> bindings)
        {
            this.bindings = bindings;
        }

        public void To<U>() where U : T
        {
            bindings[typeof(T)] = kernel => kernel.TryGet(typeof(U));
        }

        public void ToMethod(Func<IKernel, T> method)
        {
            bindings[typeof(T)] = kernel => method(kernel);
        }
    }

    public class StandardKernel : IKernel
    {
        private readonly Dictionary<Type, Func<IKernel, object>> bindings = new Dictionary<Type, Func<IKernel, object>>();

        public Binding<T> Bind<T>()
        {
            return new Binding<T>(bindings);
        }

        // null for an unbound interface or abstract class, as MVC's resolver expects
        public object TryGet(Type type)
        {
            Func<IKernel, object> method;
            if (bindings.TryGetValue(type, out method))
            {
                return method(this);
            }
            var ctor = type.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (type.IsAbstract || ctor == null)
            {
                return null;
            }
            return ctor.Invoke(ctor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray());
        }

        public void Dispose()
        {
            bindings.Clear();
        }
    }
}
