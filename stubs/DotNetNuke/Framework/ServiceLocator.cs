// Stand-in for DNN's ServiceLocator: Instance is built once from the type's own GetFactory().
using System;

namespace DotNetNuke.Framework
{
    public abstract class ServiceLocator<TContract, TSelf> where TSelf : ServiceLocator<TContract, TSelf>, new()
    {
        private static readonly Lazy<TContract> _instance = new Lazy<TContract>(() => new TSelf().GetFactory()());

        public static TContract Instance => _instance.Value;

        protected abstract Func<TContract> GetFactory();
    }
}
