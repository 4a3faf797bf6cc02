/*
 * Declares how licensing records are listed, read by Guid, saved and checked by domain, using
 * LicensingDto as the exchanged shape.
 */
using System;
using System.Collections.Generic;
using AlteLor.Modules.CyroRen.TransferObjects;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    public interface ILicensingService
    {
        // licensing
        IEnumerable<LicensingDto> GetAll();
        LicensingDto GetById(Guid id);
        Guid Save(LicensingDto licensingDto);
        /// <summary>
        /// The domain is passed in encrypted form as named, not as plain text; only a bool comes
        /// back.
        /// </summary>
        bool Exists(string encryptedDomain);
    }
}
