/*
 * Checks the licence controller and service against the stored licensing rows, whose fields are
 * each encrypted with CryptoHelper. LastCheck holds the encrypted check date followed by the
 * encrypted key. Store writes rows in that form and Plain decrypts a field. The first test follows
 * an unknown domain, then a lookup by key, then the key file written by PutData. The second test
 * seeds rows with different check dates and statuses to show which ones are asked about again.
 */
using System;
using System.IO;
using System.Linq;
using AlteLor.Modules.CyroRen.Components.Services;
using AlteLor.Modules.CyroRen.Helper;
using AlteLor.Modules.CyroRen.Services.Controllers;
using AlteLor.Modules.CyroRen.TransferObjects;
using Xunit;

namespace AlteLor.Modules.Tests
{
    public class LicenseTests : TestSite
    {
        [Fact]
        public void LicenceRoutesAnswerTheRefusalTextsAndStoreTheEncryptedStatus()
        {
            var trial = Read<LicenseDto>(Controller<LicenseController>().GetLicenseStatus("shop.test"));
            // The DTO's flags are strings, so they compare in one string array together with the
            // status text. A domain with no row gets the trial text, and no row is stored.
            Assert.Equal(new[] { "Your trial has expired.", "False", "True", "True" }, new[] { trial.LicenseStatus, trial.IsRegistered, trial.ShowBuyLicenseLink, trial.ShowRegistrationLink });
            Assert.Empty(LicensingService.Instance.GetAll());

            var byKey = Read<LicenseDto>(Controller<LicenseController>().GetLicenseStatusByKey("KEY-1", "shop.test"));
            // The lookup by key stores one row for the domain with status NotRegistered.
            Assert.Equal(new[] { "This installation is not registered.", "False", "False", "True" }, new[] { byKey.LicenseStatus, byKey.IsRegistered, byKey.ShowBuyLicenseLink, byKey.ShowRegistrationLink });
            var row = LicensingService.Instance.GetAll().Single();
            // The first 24 characters of LastCheck are the encrypted date, which decrypts to today
            // as MMddyyyy; the key follows only in encrypted form.
            Assert.Equal(new[] { "shop.test", "NotRegistered", $"{DateTime.Today:MMddyyyy}" }, new[] { Plain(row.Domain), Plain(row.DomainStatus), Plain(row.LastCheck.Substring(0, 24)) });
            Assert.DoesNotContain("KEY-1", row.LastCheck);
            // A later status call without a key now answers from the stored row.
            Assert.Equal("This installation is not registered.", Read<LicenseDto>(Controller<LicenseController>().GetLicenseStatus("shop.test")).LicenseStatus);

            Assert.Equal("localhost", Read<string>(Controller<LicenseController>().GetDefaultPortalAlias()));
            // PutData writes the key file under DesktopModules/CyroRen, with a LicenseKey element
            // but not the plain key.
            Assert.True(Read<bool>(Controller<LicenseController>().PutData("KEY-1")));
            var file = File.ReadAllText(Path.Combine(Root, "DesktopModules", "CyroRen", "hflabslic.xml"));
            Assert.Contains("<LicenseKey>", file);
            Assert.DoesNotContain("KEY-1", file);
        }

        [Fact]
        public void StatusCheckedTodayIsTrustedOtherwiseTheLicenceServerIsAskedAgain()
        {
            // Three rows: one pending and checked today, one pending and checked yesterday, one
            // expired and checked today.
            Store("today.test", DateTime.Today, "Pending");
            Store("yesterday.test", DateTime.Today.AddDays(-1), "Pending");
            Store("expired.test", DateTime.Today, "LicenseExpired");

            // None of the domains is licensed. The row checked today keeps Pending, while
            // yesterday's is asked again and becomes NotRegistered with today's date. trial.test
            // has no row, and IsLicensed adds none.
            Assert.False(LicenseService.Instance.IsLicensed("today.test"));
            Assert.False(LicenseService.Instance.IsLicensed("yesterday.test"));
            Assert.False(LicenseService.Instance.IsLicensed("trial.test"));
            var rows = LicensingService.Instance.GetAll().ToDictionary(r => Plain(r.Domain));
            Assert.Equal("Pending", Plain(rows["today.test"].DomainStatus));
            Assert.Equal("NotRegistered", Plain(rows["yesterday.test"].DomainStatus));
            Assert.Equal($"{DateTime.Today:MMddyyyy}", Plain(rows["yesterday.test"].LastCheck.Substring(0, 24)));
            Assert.False(rows.ContainsKey("trial.test"));

            Assert.Equal("Your license is pending activation.", LicenseService.Instance.GetLicenseStatus("today.test").LicenseStatus);
            var expired = LicenseService.Instance.GetLicenseStatus("expired.test");
            Assert.Equal(new[] { "The license has expired.", "True" }, new[] { expired.LicenseStatus, expired.ShowBuyLicenseLink });
        }

        /// <summary>
        /// Builds a row in the same layout the service writes: each field is encrypted, and
        /// LastCheck is the date followed by a key made from the domain.
        /// </summary>
        private static void Store(string domain, DateTime lastCheck, string status)
        {
            LicensingService.Instance.Save(new LicensingDto
            {
                Domain = CryptoHelper.Encrypt(domain, true),
                LastCheck = CryptoHelper.Encrypt($"{lastCheck:MMddyyyy}", true) + CryptoHelper.EncryptLicenseKey("KEY-" + domain, true),
                DomainStatus = CryptoHelper.Encrypt(status, true)
            });
        }

        private static string Plain(string value)
        {
            return CryptoHelper.Decrypt(value, true);
        }
    }
}
