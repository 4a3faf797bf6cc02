// Stand-in for DNN's ComponentBase: one shared instance of a component type.
namespace DotNetNuke.ComponentModel
{
    public abstract class ComponentBase<TContract, TType> where TType : class, TContract, new()
    {
        private static TContract _instance;

        public static TContract Instance
        {
            get { return _instance == null ? (_instance = new TType()) : _instance; }
        }
    }
}
