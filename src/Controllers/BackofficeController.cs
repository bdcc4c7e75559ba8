using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Valsadex.Services;
using TaltaVel.Middleware;
using System.Threading.Tasks;

namespace TaltaVel.Controllers
{
    /// <summary>
    /// Controller for handling all the admin processes
    /// </summary>
    [Route("[controller]")]
    [ApiController]
    [Authorize]
    public class BackofficeController : ControllerBase
    {
        /// <summary>
        /// Service used by controller.
        /// </summary>
        private BackofficeService backofficeService;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="service"></param>
        public BackofficeController(BackofficeService service)
        {
            // The whole controller requires an authenticated caller because of [Authorize] on the
            // class.
            backofficeService = service;
        }

        /// <summary>
        /// REST method for loading all the post numbers in Norway
        /// This method should only be executed once
        /// </summary>
        /// <returns></returns>
        [HttpPost("postnumber/all")]
        [AuthorizeSuperUser]
        public async Task<IActionResult> AddAllPostnumberFromFile()
        {
            // Needs both an authenticated caller and [AuthorizeSuperUser]. Plain signed-in users
            // cannot trigger the bulk load.
            await backofficeService.UpdateAllPostNumbersFromFile();
            return Ok();
        }

        /// <summary>
        /// Getting all the postnumbers by kommune navn (Kommune name)
        /// </summary>
        /// <param name="kommunenavn"></param>
        /// <returns></returns>
        [HttpGet("postnumber/{kommunenavn}")]
        public async Task<IActionResult> GetPostNumberByKommuneNavn(string kommunenavn)
        {
            // The municipality name comes from the route. The literal route
            // "postnumber/kommunenavn" takes precedence over this template, so a municipality
            // literally named "kommunenavn" cannot be looked up here.
            var postnumbers = await backofficeService.GetPostNumbersByKommuneNavn(kommunenavn);
            return Ok(postnumbers);
        }

        /// <summary>
        /// Select all the kommune navn grouped
        /// </summary>
        /// <returns></returns>
        [HttpGet("postnumber/kommunenavn")]
        public async Task<IActionResult> GetKommuneNavnGrouped()
        {
            // This route's literal segment is matched ahead of "postnumber/{kommunenavn}", which
            // is why the two routes can share a prefix.
            var kommunenavnList = await backofficeService.GetKommuneNavnGrouped();
            return Ok(kommunenavnList);
        }
    }
}
