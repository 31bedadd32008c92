/*
 * Builds the CMS admin menu for the translator: one top entry labelled "RWS" and five child
 * entries under its path. Where the top entry leads depends on whether a configuration exists. The
 * configuration is read through RWSCommonDBService and cached on the singleton ApplicationContext,
 * so later calls reuse it. Every IsAvailable delegate returns true, so availability checks never
 * hide an entry.
 */
using EPiServer.Shell.Navigation;
using Microsoft.AspNetCore.Http;
using LorreRel.RWSHelperRepository;
using LorreRel;
using System.Collections.Generic;

namespace LorreRel
{
    /// <summary>
    /// Use to add the LorreRel menu to the CMS administration interface by implementing
    /// as single file based on Plugins.
    /// </summary>
    [MenuProvider]
    public class LorreRelMenuProvider : IMenuProvider
    {
        private readonly RWSCommonDBService _rwsCommonDBService;
        private readonly ApplicationContext _applicationContext;

        public LorreRelMenuProvider(RWSCommonDBService rwsCommonDBService, EPiServer.Shell.Modules.ModuleTable modules, ApplicationContext applicationContext)
        {
            _rwsCommonDBService = rwsCommonDBService;
            _applicationContext = applicationContext;
        }
        public IEnumerable<MenuItem> GetMenuItems()
        {

            // GetMenuItems is synchronous, so it blocks on the database read with .Result. A null
            // result leaves the cache empty, so the next call reads again.
            if (_applicationContext.Configuration == null)
            {
                _applicationContext.Configuration = _rwsCommonDBService.GetConfigurations().Result;
            }
            var menus = new List<MenuItem>();
            // With a configuration, the top entry opens project creation; without one, it opens
            // the configuration page instead.
            if (_applicationContext.Configuration != null) 
            {
                menus.Add(new UrlMenuItem("RWS", "/global/cms/RWS", "/RWSCreateProject/Index")
                {
                    SortIndex = -1000,
                    IsAvailable = (context) =>
                    {
                        return true;
                    }
                }); 
            }
            else
            {
                menus.Add(new UrlMenuItem("RWS", "/global/cms/RWS", "/RWSConfiguration/Index")
                {
                    SortIndex = -1000,
                    IsAvailable = (context) =>
                    {
                        return true;
                    }
                });
            }
            // The children sit under the parent's /global/cms/RWS path and use SortIndex -999 to
            // -995, so they keep the listed order after the parent at -1000.
            var childUrl = new List<MenuItem>
            {
                new UrlMenuItem("Create Project", "/global/cms/RWS/RWSCreateProject", "/RWSCreateProject/Index") {
                    SortIndex = -999,
                    IsAvailable = (context) =>
                    {
                        return true;
                    }
                },
                new UrlMenuItem("Project List", "/global/cms/RWS/RWSProjectList", "/RWSProjectList/Index")
                {
                    SortIndex = -998,
                    IsAvailable = (context) =>
                    {
                        return true;
                    }
                },
                new UrlMenuItem("Configuration", "/global/cms/RWS/Configuration", "/RWSConfiguration/Index")
                {
                    SortIndex = -997,
                    IsAvailable = (context) =>
                    {
                        return true;
                    }
                },
                new UrlMenuItem("Language Mapping", "/global/cms/RWS/RWSLanguageMapping", "/RWSLanguageMapping/Index")
                {
                    SortIndex = -996,
                    IsAvailable = (context) =>
                    {
                        return true;
                    }
                },
                new UrlMenuItem("User Access Rights", "/global/cms/RWS/RWSUserAccess", "/RWSUserAccess/Index")
                {
                    SortIndex = -995,
                    IsAvailable = (context) =>
                    {
                        return true;
                    }
                }
            };
            // Parent and children are returned in one flat list; the menu builds the hierarchy
            // from the path strings.
            menus.AddRange(childUrl);
            return menus;
        }
    }
}
