/*
 * Wraps a GData AppsPropertyService for commands that work on a domain, and reads directory users
 * through the inherited HttpGet and AllPage helpers. Subclasses implement the Execute overload
 * that takes the service. The base Execute creates that service once per instance from the
 * context's domain. On every run it gives the service a new request factory that carries the
 * context's bearer token. It rethrows AppsException and GDataRequestException as provisioning
 * errors. The OAuth scope is the read-only user scope plus whatever GetAdditionalApiScope adds.
 */
using Google.GData.Apps;
using Google.GData.Client;
using System;
using System.Collections.Generic;

namespace Ralrara.Apps.Administration.Base
{
    public abstract class DomainCommand : GoogleApiCommand
    {
        private AppsPropertyService fAppsPropertyService;

        private const string BASE_URL = "https://www.googleapis.com/admin/directory/v1/users";
        /// <summary>
        /// With the default empty extra scope, the format leaves one trailing space, which Trim
        /// removes; a subclass scope is joined with one space.
        /// </summary>
        public override string GetApiScope() => string.Format("{0} {1}", "https://www.googleapis.com/auth/admin.directory.user.readonly", GetAdditionalApiScope()).Trim();

        protected abstract bool Execute(AppsPropertyService service, string[] args);

        protected override bool Execute(string[] args, IAdministrationContext context)
        {
            // The service is built on the first run only, so its domain comes from the first
            // context seen; later runs change only the token.
            if (fAppsPropertyService == null)
            {
                fAppsPropertyService = new AppsPropertyService(context.Domain, "apps-" + context.Domain);
            }

            try
            {
                var factory = new GDataRequestFactory(string.Empty);
                // A new factory replaces the previous one on each run, so the cached service sends
                // only the current context's access token.
                factory.CustomHeaders.Add(string.Format("Authorization: Bearer {0}", context.AccessToken));
                fAppsPropertyService.RequestFactory = factory;

                return Execute(fAppsPropertyService, args);
            }
            catch (AppsException e)
            {
                throw new Util.ProvisioningException(e);
            }
            catch (GDataRequestException e)
            {
                throw Util.ProvisioningUtils.ThrowException(e);
            }
        }

        protected virtual string GetAdditionalApiScope()
        {
            return string.Empty;
        }

        protected List<SimpleUser> Users()
        {
            var lst = new List<SimpleUser>();
            // Gathers every page of the customer's users, sorted ascending by email, into one
            // list.
            foreach (var users in AllPage<SimpleUserList>("{0}?customer=my_customer&orderBy=email&sortOrder=ASCENDING", BASE_URL))
            {
                lst.AddRange(users.Items);
            }
            return lst;
        }

        protected SimpleUser User(string userKey)
        {
            return HttpGet<SimpleUser>("{0}/{1}", BASE_URL, userKey);
        }

        protected AppsPropertyService GetService()
        {
            // This accessor only works after Execute has run at least once on this instance; until
            // then it throws.
            if(fAppsPropertyService == null)
            {
                throw new NullReferenceException();
            }
            return fAppsPropertyService;
        }
    }
}
