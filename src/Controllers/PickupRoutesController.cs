/*
 * Manages pickup routes nested under a company. The class has no Route prefix, so each action
 * declares its full companies/{companyId}/pickupRoutes path. Requests go to PickupRouteService,
 * and the injected LoggedInUser supplies the caller's id when orders are added to or removed from
 * a route.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using TaltaVel.Models;
using TaltaVel.Models.RequestModels;
using Valsadex.Domain.Models;
using Valsadex.Services;

namespace TaltaVel.Controllers;

[Authorize]
[ApiController]
public class PickupRoutesController : ControllerBase
{
    private PickupRouteService pickupRouteService;
    private readonly LoggedInUser user;


    public PickupRoutesController(PickupRouteService pickupRouteService, LoggedInUser user)
    {
        this.pickupRouteService = pickupRouteService;
        this.user = user;
    }

    [HttpGet("companies/{companyId}/pickupRoutes")]
    public async Task<IActionResult> GetAllByCompanyId(string companyId)
    {
        var result = await pickupRouteService.GetAllRoutesByCompanyId(companyId);

        return Ok(result);
    }

    [HttpPost("companies/{companyId}/pickupRoutes")]
    public async Task<IActionResult> CreateNewPickupRoute(string companyId, PickupRoute route)
    {
        var result = await pickupRouteService.AddNew(route, companyId);
        return Ok(result);
    }

    [HttpGet("companies/{companyId}/pickupRoutes/{routeId}")]
    public async Task<IActionResult> GetPikcupRouteById(string companyId, string routeId)
    {
        var result = await pickupRouteService.GetPickupRouteById(companyId, routeId);

        return Ok(result);
    }

    /// <summary>
    /// Passes the body route together with both path ids, so the service gets the ids from the URL
    /// alongside whatever the body carries.
    /// </summary>
    [HttpPut("companies/{companyId}/pickupRoutes/{routeId}")]
    public async Task<IActionResult> UpdateTheOrderInRoute(string companyId, string routeId, PickupRoute route)
    {
        var result = await pickupRouteService.UpdatePickupRoute(route, companyId, routeId);

        return Ok(result);
    }


    /// <summary>
    /// The companyId in the path is bound but not passed on. Only the route id, the order id from
    /// the body and the caller's id reach the service.
    /// </summary>
    [HttpPost("companies/{companyId}/pickupRoutes/{routeId}/orders")]
    public async Task<IActionResult> AddOrderToRoute(string companyId, string routeId, OrderIdRequestModel requestModel)
    {
        await pickupRouteService.AddOrderToRoute(routeId, requestModel.OrderId, user.UserId);

        return Ok();
    }

    /// <summary>
    /// As with adding, companyId goes unused here, but the order id comes from the path instead of
    /// a body.
    /// </summary>
    [HttpDelete("companies/{companyId}/pickupRoutes/{routeId}/orders/{orderId}")]
    public async Task<IActionResult> RemoveOrderFromRoute(string companyId, string routeId, string orderId)
    {
        await pickupRouteService.RemoveOrderFromRoute(routeId, orderId, user.UserId);

        return Ok();
    }

}
