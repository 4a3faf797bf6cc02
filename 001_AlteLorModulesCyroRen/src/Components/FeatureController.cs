/*
 * Declares an empty class; it has no members and does nothing.
 */
namespace AlteLor.Modules.CyroRen.Components
{
    public class FeatureController
    {
    }
}
