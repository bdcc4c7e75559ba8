/*
 * Exposes pickup group management under backoffice/PickupGroups, passing each request straight to
 * PickupGroupService and returning its result in a 200 response. The class-level Authorize
 * requires an authenticated caller for every action. The create, reorder, update and delete
 * actions also carry AuthorizeSuperUser, while the two reads do not.
 */
using Valsadex.Domain.Models;
using Valsadex.Services;
using Microsoft.AspNetCore.Mvc;
using TaltaVel.Middleware;
using Microsoft.AspNetCore.Authorization;
namespace TaltaVel.Controllers.BackOffice
{
    [Route("backoffice/[controller]")]
    [ApiController]
    [Authorize]
    public class PickupGroupsController : ControllerBase
    {
        private PickupGroupService pickuGroupService;

        public PickupGroupsController(PickupGroupService service)
        {
            pickuGroupService = service;
        }
        [HttpPost]
        [AuthorizeSuperUser]
        public async Task<IActionResult> AddNewPickupGroup(PickupGroup pickupGroup)
        {
            var result = await pickuGroupService.AddNewPickupGroup(pickupGroup);

            return Ok(result);
        }

        [HttpGet]
        public async Task<IActionResult> GetAllPickupGroups()
        {
            var result = await pickuGroupService.GetAllPickupGroup();

            return Ok(result);
        }


        /// <summary>
        /// Sends the whole list to UpdateGroupOrder in one call, and the response has no body.
        /// </summary>
        [HttpPatch]
        [AuthorizeSuperUser]
        [Route("order")]
        public async Task<IActionResult> UpdatePickupGroupOrder(List<PickupGroup> pickupGroups)
        {
            await pickuGroupService.UpdateGroupOrder(pickupGroups);

            return Ok();
        }

        [HttpGet("{id}")]
        public async Task<IActionResult> GetPickupGroupById(string id)
        {
            return Ok(await pickuGroupService.GetPickupGroupById(id));
        }

        /// <summary>
        /// The {id} route value is not bound to any parameter, so the service receives the body
        /// object as sent and that same object is echoed back.
        /// </summary>
        [HttpPut("{id}")]
        [AuthorizeSuperUser]
        public async Task<IActionResult> Update(PickupGroup pickupGroup)
        {
            await pickuGroupService.UpdatePickupGroup(pickupGroup);
            return Ok(pickupGroup);
        }
        [HttpDelete("{id}")]
        [AuthorizeSuperUser]
        public async Task<IActionResult> DeleteById(string id)
        {
            await pickuGroupService.DeletePickupGroupById(id);
            return Ok();
        }
        
    }
}
