/*
 * Carries license display state. All four values are strings, IsRegistered included, and there is
 * no Id.
 */
namespace AlteLor.Modules.CyroRen.TransferObjects
{
    public class LicenseDto
    {
        public virtual string ShowBuyLicenseLink { get; set; }

        public virtual string ShowRegistrationLink { get; set; }

        public virtual string IsRegistered { get; set; }

        public virtual string LicenseStatus { get; set; }
    }
}
