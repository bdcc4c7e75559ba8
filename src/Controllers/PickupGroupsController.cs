/*
 * Serves the PickupGroups route outside the back office, letting any authenticated caller look up
 * pickup groups by postal number through PickupGroupService.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Valsadex.Services;
namespace TaltaVel.Controllers;

[Route("[controller]")]
[ApiController]
[Authorize]
public class PickupGroupsController : ControllerBase
{
    private PickupGroupService pickupGroupService;
    public PickupGroupsController(PickupGroupService groupService)
    {
        this.pickupGroupService = groupService;
    }

    /// <summary>
    /// The full path is /PickupGroups/byPostNumber/{postNumber}, and the value is passed on as a
    /// string.
    /// </summary>
    [HttpGet]
    [Route("byPostNumber/{postNumber}")]
    public async Task<IActionResult> GetPickupGroupsByPostNumber(string postNumber)
    {
        return Ok(await pickupGroupService.GetPickupGroupsByPostalNumber(postNumber));
    }



}
