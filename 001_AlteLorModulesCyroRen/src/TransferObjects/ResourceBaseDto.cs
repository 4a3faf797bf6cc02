/*
 * Base of most DTOs here, giving each a nullable Guid Id.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class ResourceBaseDto
    {
        public System.Guid? Id { get; set; }
    }
}
