/*
 * Kinds of map; the only member, value 1, is the US map.
 */
namespace AlteLor.Modules.AlviFen.Components.Domain
{
    public enum MapType
    {
        UsMap = 1
    }
}
