/*
 * Maps a named answer type to its table; it does not derive from DomainObject, so
 * GenericService<T> cannot load or save it.
 */
using DotNetNuke.ComponentModel.DataAnnotations;

namespace AlteLor.Modules.CyroRen.Backend.Domain
{
    [TableName("SOLRORIX_JLPro_ApplicationAnswerType")]
    [PrimaryKey("Id", AutoIncrement = true)]
    public class ApplicationAnswerType
    {
        public int Id { get; set; }
        public string AnswerType { get; set; }
    }
}
