/*
 * Declares a public controller class with no fields, properties or methods.
 */
using DotNetNuke.Framework;
using DotNetNuke.Data;
using DotNetNuke.Web;

namespace AlteLor.Modules.DorraTia.Components.Controller
{
    public class FeatureController
    {
          
    }
}
