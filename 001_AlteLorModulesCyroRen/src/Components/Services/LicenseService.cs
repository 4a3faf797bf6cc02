/*
 * Decides whether a domain may use the module and reports its status, keeping a cached result per
 * domain in records read and written through the injected licensing store. Domains, dates and
 * statuses are stored encrypted, so each lookup encrypts the domain and compares the stored text.
 * A stored status is trusted only on the day it was last checked; otherwise the stored key is
 * checked again through the licensing client and the record is refreshed. When no record exists, a
 * trial check decides. Submitting a key runs a live check, saves the result, and maps it to
 * localized messages and link flags; a key can also be written into a license file.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using DnnMasters.Fusion.LS.Client;
using DotNetNuke.Common;
using DotNetNuke.Entities.Portals;
using DotNetNuke.Framework;
using DotNetNuke.Services.Localization;
using AlteLor.Modules.CyroRen.Helper;
using AlteLor.Modules.CyroRen.Services.Controllers;
using AlteLor.Modules.CyroRen.TransferObjects;
using License = DnnMasters.Fusion.LS.Client.LicService.InstallationStatus;

namespace AlteLor.Modules.CyroRen.Components.Services
{
    /// <summary>
    /// Obtained through ServiceLocator's Instance, built by GetFactory; the constructor that takes
    /// a store allows another ILicensingService to be injected.
    /// </summary>
    public class LicenseService : ServiceLocator<ILicenseService, LicenseService>, ILicenseService
    {
        private readonly ILicensingService _licensingService;

        /// <summary>
        /// A null store is rejected by Requires.NotNull here, so the failure shows at construction
        /// rather than on the first lookup.
        /// </summary>
        public LicenseService(ILicensingService licensingService)
        {
            Requires.NotNull(licensingService);

            _licensingService = licensingService;
        }

        /// <summary>
        /// The parameterless path, used by GetFactory, takes the shared LicensingService instance
        /// from its own ServiceLocator.
        /// </summary>
        public LicenseService()
            : this(ServiceLocator<ILicensingService, LicensingService>.Instance)
        {
        }

        protected override Func<ILicenseService> GetFactory()
        {
            return () => new LicenseService();
        }

        public bool IsLicensed(string domain)
        {
            // The match relies on encrypting the same domain producing the same text as the value
            // stored by SetLicenseStatus; the domain is encrypted again for each record compared.
            var license = _licensingService.GetAll().Where(c => c.Domain == GetEncryptedLicenseValue(domain)).ToList();
            if (license.Any())
            {
                var licenseDto = license.FirstOrDefault();
                if (licenseDto != null)
                {
                    // LastCheck holds the encrypted MMddyyyy date followed by the encrypted key,
                    // as written by SetLicenseStatus and by the update below; the first 24
                    // characters are taken as the date part.
                    var lastCheck = GetDecryptedLicenseValue(licenseDto.LastCheck.Substring(0, 24));
                    var porvidedLicenseStatus = GetDecryptedLicenseValue(licenseDto.DomainStatus);
                    // A record last checked today returns its stored status without contacting the
                    // licensing client; a record checked on any earlier day falls through to a
                    // fresh check.
                    if (lastCheck == string.Format("{0:MMddyyyy}", DateTime.Today))
                    {
                        return porvidedLicenseStatus == "Registered";
                    }
                    
                    // The text after the date part is the encrypted key, decrypted with the
                    // key-specific routine so it can be checked again.
                    var providedLicenseKey = GetDecryptedLicenseKeyValue(licenseDto.LastCheck.Substring(24));
                    var assembly = Assembly.GetExecutingAssembly();
                    var licenseUtility = new LicenseUtility(assembly, providedLicenseKey, domain);
                    var licenseStatus = licenseUtility.GetInstallationStatus();
                    // The record gets today's date plus the re-encrypted key and the new status,
                    // so later calls on the same day take the cached branch above.
                    if (licenseDto.Id != null)
                    {
                        UpdateLicenseStatus(licenseDto.Id.Value, GetEncryptedLicenseValue(string.Format("{0:MMddyyyy}", DateTime.Today)) + GetEncryptedLicenseKeyValue(providedLicenseKey), GetEncryptedLicenseValue(licenseStatus.ToString()));
                    }

                    // Only a fresh Registered status grants use; every other status denies.
                    return licenseStatus == License.Registered;
                }
            }

            // With no record for the domain, the answer comes from the trial for this assembly and
            // domain: the module counts as licensed while the trial has not expired.
            var trial = new TrialChecker(Assembly.GetExecutingAssembly(), domain);
            trial.Check();

            return !trial.IsExpired;
        }

        /// <summary>
        /// Reports status from the stored record alone, with no live check; messages come from
        /// ClientResources for the current thread culture, and the flags hold bool.ToString() text
        /// ("True" or "False").
        /// </summary>
        public LicenseDto GetLicenseStatus(string domain)
        {
            var currentCulture = Thread.CurrentThread.CurrentCulture.Name;
            var initData = new LocalizationController.InitData
            {
                ClientResources = LocalizationProvider.Instance.GetCompiledResourceFile(PortalSettings.Current, "/DesktopModules/CyroRen/App_LocalResources/ClientResources.resx", currentCulture)
            };
            var licenseDto = new LicenseDto
            {
                IsRegistered = false.ToString(),
                ShowRegistrationLink = false.ToString(),
                ShowBuyLicenseLink = false.ToString()
            };

            var installedLicense = _licensingService.GetAll().Where(c => c.Domain == GetEncryptedLicenseValue(domain)).ToList();
            if (installedLicense.Any())
            {
                var licenseDto2 = installedLicense.FirstOrDefault();
                if (licenseDto2 != null)
                {
                    var domainStatus = GetDecryptedLicenseValue(licenseDto2.DomainStatus);
                    // Each known status sets which links to show and a message, and Registered
                    // formats the domain into its message; a decrypted status that matches no case
                    // leaves the switch and gets the trial branch below.
                    switch (domainStatus)
                    {
                        case "Registered":
                            licenseDto.IsRegistered = true.ToString();
                            licenseDto.LicenseStatus = string.Format(initData.ClientResources["YourDomainIsRegistered_Msg"], domain);
                            return licenseDto;
                        case "Pending":
                            licenseDto.LicenseStatus = initData.ClientResources["LicensePending_Msg"];
                            return licenseDto;
                        case "NotRegistered":
                            licenseDto.ShowRegistrationLink = true.ToString();
                            licenseDto.LicenseStatus = initData.ClientResources["NotRegistered_Msg"];
                            return licenseDto;
                        case "LocationInvalid":
                            licenseDto.ShowRegistrationLink = true.ToString();
                            licenseDto.LicenseStatus = initData.ClientResources["LocationInvalid_Msg"];
                            return licenseDto;
                        case "LicenseInvalid":
                            licenseDto.ShowBuyLicenseLink = true.ToString();
                            licenseDto.ShowRegistrationLink = true.ToString();
                            licenseDto.LicenseStatus = initData.ClientResources["LicenseInvalid_Msg"];
                            return licenseDto;
                        case "LicenseExpired":
                            licenseDto.ShowBuyLicenseLink = true.ToString();
                            licenseDto.ShowRegistrationLink = true.ToString();
                            licenseDto.LicenseStatus = initData.ClientResources["LiscenseExpired_Msg"];
                            return licenseDto;
                        case "ApplicationInvalid":
                            licenseDto.ShowBuyLicenseLink = true.ToString();
                            licenseDto.ShowRegistrationLink = true.ToString();
                            licenseDto.LicenseStatus = initData.ClientResources["ApplicationInvalid_Msg"];
                            return licenseDto;
                    }
                }
            }
            
            // Reached when there is no record or its status matched no case: both links are shown,
            // and the message depends on the trial state.
            licenseDto.ShowBuyLicenseLink = true.ToString();
            licenseDto.ShowRegistrationLink = true.ToString();

            var trial = new TrialChecker(Assembly.GetExecutingAssembly(), domain);
            trial.Check();
            if (!trial.IsExpired)
            {
                // The trial's remaining whole days go into the first placeholder of the localized
                // message.
                licenseDto.LicenseStatus = string.Format(initData.ClientResources["TrialExpiresInDays_Msg"], trial.ExpireTime.Days);
            }
            else
            {
                licenseDto.LicenseStatus = initData.ClientResources["TrialExpired_Msg"];
            }

            return licenseDto;
        }

        /// <summary>
        /// Checks a submitted key live through LicenseUtility and saves the result before building
        /// the reply, so the stored record reflects this check whatever the status.
        /// </summary>
        public LicenseDto GetLicenseStatus(string licenseKey, string domain)
        {
            var currentCulture = Thread.CurrentThread.CurrentCulture.Name;
            var initData = new LocalizationController.InitData
            {
                ClientResources = LocalizationProvider.Instance.GetCompiledResourceFile(PortalSettings.Current, "/DesktopModules/CyroRen/App_LocalResources/ClientResources.resx", currentCulture)
            };
            var assembly = Assembly.GetExecutingAssembly();
            var licenseUtility = new LicenseUtility(assembly, licenseKey, domain);
            var licenseStatus = licenseUtility.GetInstallationStatus();

            SetLicenseStatus(licenseKey, domain, licenseStatus);

            var licenseDto = new LicenseDto
            {
                IsRegistered = false.ToString(),
                ShowRegistrationLink = false.ToString(),
                ShowBuyLicenseLink = false.ToString()
            };

            // Same flag and message mapping as the stored-status overload, but on the enum; a
            // status with no case gets NoStatus_Msg instead of a trial message.
            switch (licenseStatus)
            {
                case License.Registered:
                    licenseDto.IsRegistered = true.ToString();
                    licenseDto.LicenseStatus = string.Format(initData.ClientResources["YourDomainIsRegistered_Msg"], domain);
                    return licenseDto;
                case License.Pending:
                    licenseDto.LicenseStatus = initData.ClientResources["LicensePending_Msg"];
                    return licenseDto;
                case License.NotRegistered:
                    licenseDto.ShowRegistrationLink = true.ToString();
                    licenseDto.LicenseStatus = initData.ClientResources["NotRegistered_Msg"];
                    return licenseDto;
                case License.LocationInvalid:
                    licenseDto.ShowRegistrationLink = true.ToString();
                    licenseDto.LicenseStatus = initData.ClientResources["LocationInvalid_Msg"];
                    return licenseDto;
                case License.LicenseInvalid:
                    licenseDto.ShowBuyLicenseLink = true.ToString();
                    licenseDto.ShowRegistrationLink = true.ToString();
                    licenseDto.LicenseStatus = initData.ClientResources["LicenseInvalid_Msg"];
                    return licenseDto;
                case License.LicenseExpired:
                    licenseDto.ShowBuyLicenseLink = true.ToString();
                    licenseDto.ShowRegistrationLink = true.ToString();
                    licenseDto.LicenseStatus = initData.ClientResources["LiscenseExpired_Msg"];
                    return licenseDto;
                case License.ApplicationInvalid:
                    licenseDto.ShowBuyLicenseLink = true.ToString();
                    licenseDto.ShowRegistrationLink = true.ToString();
                    licenseDto.LicenseStatus = initData.ClientResources["ApplicationInvalid_Msg"];
                    return licenseDto;
            }

            licenseDto.LicenseStatus = initData.ClientResources["NoStatus_Msg"];
            return licenseDto;
        }

        /// <summary>
        /// Updates or creates the domain's record: it takes the first stored record with the
        /// encrypted domain, or a new DTO, then overwrites domain, LastCheck and status; IsLicensed
        /// depends on LastCheck keeping the date-then-key layout.
        /// </summary>
        private void SetLicenseStatus(string licenseKey, string domain, License installationStatus)
        {
            var encryptedLicenseKey = GetEncryptedLicenseKeyValue(licenseKey);
            var encryptedDomain = GetEncryptedLicenseValue(domain);
            var license = _licensingService.Exists(encryptedDomain)
                ? _licensingService.GetAll().Where(c => c.Domain == encryptedDomain).First()
                : new TransferObjects.LicensingDto();
            license.Domain = encryptedDomain;
            license.LastCheck = GetEncryptedLicenseValue(string.Format("{0:MMddyyyy}", DateTime.Today)) + encryptedLicenseKey;
            license.DomainStatus = GetEncryptedLicenseValue(installationStatus.ToString());

            _licensingService.Save(license);
        }

        /// <summary>
        /// Writes the license XML as UTF-8 into DesktopModules/folderName under the application
        /// root, replacing any existing file of that name.
        /// </summary>
        public void CreateLicenseFile(string folderName, string licenseKey)
        {
            var content = GetLicenseFileContent(licenseKey);
            File.WriteAllText(Path.Combine(Globals.ApplicationMapPath, "DesktopModules", folderName, "hflabslic.xml"), content, Encoding.UTF8);
        }

        private string GetLicenseFileContent(string licenseKey)
        {
            var content = new StringBuilder();
            content.AppendLine(@"<?xml version=""1.0"" encoding=""utf-8""?>");
            content.AppendLine(@"<LicenseKeyInfo xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">");
            // The key is encrypted first, then hex-encoded character by character.
            content.AppendLine(@"    <LicenseKey>" + GetHexCode(GetEncryptedLicenseKeyValue(licenseKey)) + @"</LicenseKey>");
            content.AppendLine(@"    <LicenseFeature>1 Domain</LicenseFeature>");
            content.AppendLine(@"</LicenseKeyInfo>");

            return content.ToString();
        }

        /// <summary>
        /// Loads the record by id and overwrites only LastCheck and DomainStatus before saving it.
        /// </summary>
        private void UpdateLicenseStatus(Guid id, string lastCheck, string domainStatus)
        {
            var license = _licensingService.GetById(id);
            license.LastCheck = lastCheck;
            license.DomainStatus = domainStatus;

            _licensingService.Save(license);
        }

        /// <summary>
        /// Date, domain and status values use Decrypt/Encrypt, while keys use the separate key
        /// routines; reading LastCheck needs each half decrypted with the matching routine.
        /// </summary>
        private string GetDecryptedLicenseValue(string value)
        {
            return CryptoHelper.Decrypt(value, true);
        }

        private string GetEncryptedLicenseValue(string value)
        {
            return CryptoHelper.Encrypt(value, true);
        }

        private string GetDecryptedLicenseKeyValue(string value)
        {
            return CryptoHelper.DecryptLicenseKey(value, true);
        }

        private string GetEncryptedLicenseKeyValue(string value)
        {
            return CryptoHelper.EncryptLicenseKey(value, true);
        }

        private string GetHexCode(string value)
        {
            // Each character code is written as uppercase hex without padding, e.g. 'A' (65) gives
            // "41" and a tab (9) gives "9", so the number of digits per character varies.
            return value.ToCharArray().Select(Convert.ToInt32).Aggregate("", (current, val) => current + $"{val:X}");
        }
    }
}
