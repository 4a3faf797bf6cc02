/*
 * Declares an empty controller class whose constructor does nothing.
 */
namespace AlteLor.Modules.AlviFen.Components.Controllers 
{
    public class FeatureController
    {
        public FeatureController()
        {
            
        }
    }
}
