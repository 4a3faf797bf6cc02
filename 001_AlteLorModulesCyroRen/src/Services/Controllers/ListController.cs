/*
 * Exposes read-only lookup lists for the module. Each action calls one IListService method and
 * returns its result as-is. The class-level DnnModuleAuthorize with Anonymous access applies to
 * every action, so none of them need a logged-in user.
 */
using System;
using System.Net.Http;

using DotNetNuke.Framework;
using DotNetNuke.Security;
using DotNetNuke.Web.Api;

using AlteLor.Modules.CyroRen.Components.Services;

namespace AlteLor.Modules.CyroRen.Services.Controllers
{
    [SupportedModules("CyroRen")]
    [DnnModuleAuthorize(AccessLevel = SecurityAccessLevel.Anonymous)]
    public class ListController : DnnApiController
    {
        #region Private Members

        /// <summary>
        /// Set once in the constructor. The parameterless constructor falls back to ListService
        /// from DotNetNuke's ServiceLocator.
        /// </summary>
        private readonly IListService _listService;

        #endregion

        #region Constructors

        public ListController(IListService listService)
        {
            if (listService == null)
            {
                throw new ArgumentNullException("listService");
            }
            this._listService = listService;
        }
        
        public ListController() :
            this(ServiceLocator<IListService, ListService>.Instance)
        { }

        #endregion

        #region Exposed Service Methods

        /// <summary>
        /// These actions have no verb attributes, so Web API routes them as GET because their names
        /// start with Get. The same holds for each action below.
        /// </summary>
        public HttpResponseMessage GetLanguages()
        {
            var languages = this._listService.GetLanguages();
            // CreateResponse infers the type from the value, so whatever the service returns is
            // serialized as the body.
            return this.Request.CreateResponse(languages);            
        }

        public HttpResponseMessage GetCountries()
        {
            var countries = this._listService.GetCountries();
            return this.Request.CreateResponse(countries);
        }

        public HttpResponseMessage GetUsers()
        {
            var users = this._listService.GetUsers();
            return this.Request.CreateResponse(users);
        }

        public HttpResponseMessage GetApplicationStatus()
        {
            var statuses = this._listService.GetApplicationStatus();
            return this.Request.CreateResponse(statuses);
        }

        public HttpResponseMessage GetApplicationAnswerTypes()
        {
            var answerTypes = this._listService.GetApplicationAnswerTypes();
            return this.Request.CreateResponse(answerTypes);
        }

        #endregion
    }
}
