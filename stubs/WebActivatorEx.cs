// Stand-in for WebActivatorEx (not served on NuGet): runs each PreApplicationStartMethod of the
// web app's assemblies before the app starts, and each ApplicationShutdownMethod when it unloads.
using System;
using System.Reflection;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    public abstract class MethodAttribute : Attribute
    {
        private readonly Type type;
        private readonly string methodName;

        protected MethodAttribute(Type type, string methodName)
        {
            this.type = type;
            this.methodName = methodName;
        }

        internal void Invoke()
        {
            type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class PreApplicationStartMethodAttribute : MethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ApplicationShutdownMethodAttribute : MethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName)
        {
        }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            foreach (Assembly assembly in BuildManager.GetReferencedAssemblies())
            {
                foreach (var start in assembly.GetCustomAttributes<PreApplicationStartMethodAttribute>())
                {
                    start.Invoke();
                }
                foreach (var stop in assembly.GetCustomAttributes<ApplicationShutdownMethodAttribute>())
                {
                    // This stub runs shutdown methods on AppDomain unload; the real WebActivatorEx
                    // runs them from an HTTP module it registers, when that module is disposed.
                    AppDomain.CurrentDomain.DomainUnload += (sender, e) => stop.Invoke();
                }
            }
        }
    }
}
