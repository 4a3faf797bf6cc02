// Stand-in for DNN's ModuleActionCollection and ModuleAction: a module's action menu entries,
// shown by the host's Default.aspx as links above the module.
using System.Collections;
using DotNetNuke.Security;

namespace DotNetNuke.Entities.Modules.Actions
{
    public class ModuleAction
    {
        public int ID { get; set; }
        public string Title { get; set; }
        public string Url { get; set; }
        public SecurityAccessLevel Secure { get; set; }
        public bool Visible { get; set; }
        public bool NewWindow { get; set; }
    }

    public class ModuleActionCollection : CollectionBase
    {
        public ModuleAction this[int index] => (ModuleAction)List[index];

        public ModuleAction Add(int id, string title, string cmdName, string cmdArg, string icon, string url,
            bool useActionEvent, SecurityAccessLevel secure, bool visible, bool newWindow)
        {
            var action = new ModuleAction { ID = id, Title = title, Url = url, Secure = secure, Visible = visible, NewWindow = newWindow };
            List.Add(action);
            return action;
        }
    }
}
