/*
 * Serves catalogue requests over HTTP GET, each addressed by an integer id. One action fetches the
 * stored request through the catalogue service and hands it to the job registry for scheduling,
 * and one asks the registry to drop a scheduled request. Three run the request and return its rows
 * as a DataRowCollection, a JSON-serialized DataTable or an XML string. The controller keeps no
 * state besides the two injected services.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using AutoMapper;
using log4net;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.OpenData;
using Dalrozo.Data.Services.Scheduler;
using Unity;
using System.Data;
using System.Data.SqlClient;
using Dalrozo.Data.SelfHosting;
using Newtonsoft.Json;
using Microsoft.AspNet.OData;
using System.Web.Http.Results;
using Dalrozo.Data.Services.OpenData;

namespace Dalrozo.Data.SelfHosting.Controllers
{
    /// <summary>
    /// CheckLicenseAttribute compares the first constructor argument of this class-level attribute
    /// with "OpenData", and on a match authorizes these actions without calling HasLicense.
    /// </summary>
    [License("OpenData", false)]
    public class CatalogueController : DalrozoApiController
    {
        private IScheduledJobRegistry ScheduledJobRegistry { get; }
        private ICatalogueService CatalogueService { get; }
        
        public CatalogueController(IContext context, IScheduledJobRegistry scheduledJobRegistry, ICatalogueService catalogueservice): base(context)
        {
            ScheduledJobRegistry = scheduledJobRegistry;
            CatalogueService = catalogueservice;
        }

        [HttpGet]
        [ActionName("PlanifierRequete")]
        [License("OpenData", false)]
        public String GetPlanifierRequete(int id)
        {  
            // The lookup runs before scheduling, and whatever string the registry returns goes
            // back to the caller as the response body.
            return ScheduledJobRegistry.PlanifierRequete(CatalogueService.GetRequeteById(id));
        }

        [HttpGet]
        [ActionName("SupprimerRequete")]
        [License("OpenData", false)]
        public String GetSupprimerRequete(int id)
        {
            return ScheduledJobRegistry.SupprimerRequete(id);
        }

        [HttpGet]
        [ActionName("JeuDeDonneeCSV")]
        [License("OpenData", false)]
        public DataRowCollection GetJeuDeDonneCSV(int id)
        {
            return CatalogueService.ExecuteQueryOpenDataCSV(id);
        }


        [HttpGet]
        [ActionName("JeuDeDonneeJSON")]
        [License("OpenData", false)]
        public JsonResult<DataTable> GetJeuDeDonneJSON(int id)
        {
            DataTable result = CatalogueService.ExecuteQueryOpenData(id);
            return Json<DataTable>(result);
        }

        [HttpGet]
        [ActionName("JeuDeDonneeXML")]
        [License("OpenData", false)]
        public String GetJeuDeDonneXML(int id)
        {
            String result = CatalogueService.ExecuteQueryOpenDataXml(id);
            return result;
        }
    }
}
