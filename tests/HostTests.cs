using System;
using System.Collections.Generic;
using System.Linq;
using AlteLor.Modules.CyroRen.Backend.Domain;
using AlteLor.Modules.CyroRen.Services.Controllers;
using AlteLor.Modules.CyroRen.TransferObjects;
using DotNetNuke.Data;
using Xunit;

namespace AlteLor.Modules.Tests
{
    public class HostTests : TestSite
    {
        [Fact]
        public void CompanyPutDataThenGetListThroughTheController()
        {
            var id = Read<Guid>(Controller<CompanyController>().PutData(0, Body(new { CompanyName = "Acme", Email = "jobs@acme.test", IsActive = true })));

            var companies = Read<List<CompanyDto>>(Controller<CompanyController>().GetList(0));

            Assert.NotEqual(Guid.Empty, id);
            Assert.Equal(id, companies.Single().Id);
            Assert.Equal("Acme", companies.Single().CompanyName);
        }

        [Fact]
        public void RepositoryGivesANewGuidOnInsertAndUpdatesAndDeletesByKey()
        {
            var given = Guid.NewGuid();
            var company = new Company { Id = given, CompanyName = "A", PortalId = 0 };
            using (var db = DataContext.Instance())
            {
                var repository = db.GetRepository<Company>();
                repository.Insert(company);
                Assert.NotEqual(given, company.Id);

                company.CompanyName = "B";
                repository.Update(company);
                Assert.Equal("B", repository.GetById(company.Id).CompanyName);

                repository.Delete(company);
                Assert.Null(repository.GetById(company.Id));
                Assert.Empty(repository.Get());
            }
        }
    }
}
