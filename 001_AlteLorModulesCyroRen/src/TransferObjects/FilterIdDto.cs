/*
 * Wraps one non-nullable Guid, unlike the nullable Id of ResourceBaseDto.
 */
using System;

namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class FilterIdDto
    {
        public Guid Id { get; set; }
    }
}
