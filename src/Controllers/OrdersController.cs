/*
 * Serves the pickup order API under /Orders, covering orders, their images, pickup status, issue
 * messages, position within routes and customer SMS. Each action hands its route values and body
 * to OrderService and returns the result with a 200. The request-scoped LoggedInUser supplies the
 * caller's id wherever the service is told who acted, such as creating an order, changing status
 * or company, adding pickup images, completing creation and reporting issues. The class-level
 * Authorize requires authentication for all actions, and the listing and company-assignment
 * actions also carry AuthorizeSuperUser.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using TaltaVel.Middleware;
using TaltaVel.Models;
using TaltaVel.Models.RequestModels;
using TaltaVel.Models.ResponseModels;
using Valsadex.Domain.Models;
using Valsadex.Services;

namespace TaltaVel.Controllers;

[Route("[controller]")]
[ApiController]
[Authorize]
public class OrdersController : ControllerBase
{
    private OrderService orderService;
    /// <summary>
    /// Supplies the acting user's id to the service calls that are told who made a change.
    /// </summary>
    private readonly LoggedInUser user;

    public OrdersController(OrderService service, LoggedInUser user)
    {
        this.orderService = service;
        this.user = user;
    }

    [HttpGet]

    [AuthorizeSuperUser]
    public async Task<IActionResult> GetAllOrders()
    {
        var result = await orderService.GetAllOrders();

        return Ok(result);
    }

    [HttpGet("unhandled")]

    [AuthorizeSuperUser]
    public async Task<IActionResult> GetAllUnhandledBySuperUser()
    {
        var result = await orderService.GetAllUnhandledBySuperUser();

        return Ok(result);
    }

    [HttpGet("handled")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> GetAllHandledBySuperUser()
    {
        var result = await orderService.GetAllHandledBySuperUser();
        return Ok(result);
    }

    [HttpPost]
    public async Task<IActionResult> CreateNewPickupOrder(PickupOrder order)
    {
        // The response is the order returned by AddNewPickupOrder, not the object that was posted.
        order = await orderService.AddNewPickupOrder(order, user.UserId);

        return Ok(order);
    }

    [HttpPut]
    public async Task<IActionResult> UpdatePickupOrder(PickupOrder order)
    {
        await orderService.Update(order);

        return Ok(order);
    }

    /// <summary>
    /// The id has no route placeholder, so ApiController binding reads it from the query string,
    /// for example DELETE /Orders?id=abc.
    /// </summary>
    [HttpDelete]
    public async Task<IActionResult> DeleteById(string id)
    {
        await orderService.DeleteById(id);
        return Ok();
    }

    /// <summary>
    /// Literal segments outrank parameters in attribute routing, so GET /Orders/unhandled,
    /// /Orders/handled and /Orders/orderimages reach their own actions rather than this one.
    /// </summary>
    [Route("{orderId}")]
    [HttpGet]
    public async Task<IActionResult> GetOrderById(string orderId)
    {
        return Ok(await orderService.GetOrderById(orderId));
    }

    [HttpPatch]
    [Route("{orderId}/defaultImage")]
    public async Task<IActionResult> UpdateDefaultImage(string orderId, OrderRequestModel requestModel)
    {
        await orderService.SetDefaultImage(orderId, requestModel.ImageId);

        return Ok();
    }

    [HttpPatch]
    [Route("{orderId}/company")]
    [AuthorizeSuperUser]
    public async Task<IActionResult> UpdateAssignedCompany(string orderId, CompanyIdRequestModel requestModel)
    {
        await orderService.UpdateCompanyId(orderId, requestModel.CompanyId, user.UserId);
        return Ok();
    }

    [Route("{orderId}/orderimages")]
    [HttpGet]
    public async Task<IActionResult> GetAllOrderImages(string orderId)
    {
        var result = await orderService.GetAllOrderImagesByOrderId(orderId);

        return Ok(result);
    }

    [Route("{orderId}/orderimages")]
    [HttpPost]
    public async Task<IActionResult> AddNewOrderImage(string orderId, OrderImage image)
    {
        image = await orderService.AddNewOrderImage(image, orderId);

        return Ok(image);

    }


    [Route("{orderId}/pickupStatus")]
    [HttpPost]
    public async Task<IActionResult> UpdatePickupStatus(string orderId, OrderStatusRequestModel requestModel)
    {
        // The status the service returns, not the one in the request body, is what gets wrapped in
        // StatusResponseModel for the reply.
        var newStatus = await orderService.UpdatePickupStatus(orderId, requestModel.Status, user.UserId);
        return Ok(new StatusResponseModel<PickupOrderStatus>(newStatus));
    }

    [Route("{orderId}/orderimages/{imageId}")]
    [HttpGet]
    public async Task<IActionResult> GetOrderImageById(string orderId, string imageId)
    {
        var result = await orderService.GetById(orderId, imageId);

        return Ok(result);
    }

    /// <summary>
    /// Resolves to /Orders/orderimages with no order id. It shares its method name with the
    /// per-order action above, and the two are told apart by route.
    /// </summary>
    [Route("orderimages/")]
    [HttpGet]
    public async Task<IActionResult> GetAllOrderImages()
    {
        var result = await orderService.GetAllOrderImages();

        return Ok(result);
    }

    [Route("byPickupRoute/{routeId}")]
    [HttpGet]
    public async Task<IActionResult> GetPickupOrdersByRouteId(string routeId)
    {
        var result = await orderService.GetAllByRouteId(routeId);

        return Ok(result);
    }


    [Route("byCompany/{companyId}/unhandled")]
    [HttpGet]
    public async Task<IActionResult> GetUnhandledPickupOrdersByCompanyId(string companyId)
    {
        var result = await orderService.GetAllUnhandledForCompany(companyId);

        return Ok(result);
    }

    [Route("byCompany/{companyId}/handled")]
    [HttpGet]
    public async Task<IActionResult> GetHandledPickupOrdersByCompanyId(string companyId)
    {
        var result = await orderService.GetAllHandledForCompany(companyId);

        return Ok(result);
    }

    [Route("{orderId}/pickupImages")]
    [HttpPost]
    public async Task<IActionResult> AddNewPickupImage(string orderId, PickupImage image)
    {
        image = await orderService.AddNewPickupImage(image, orderId, user.UserId);
        return Ok(image);
    }

    [Route("{orderId}/reportIssue")]
    [HttpPost]
    public async Task<IActionResult> ReportNewIssue(string orderId, OrderIssueMessage orderIssueMessage)
    {
        // Sender and order ids are overwritten from the logged-in user and the route before the
        // service call, so any values sent in the body for them are discarded.
        orderIssueMessage.SenderId = user.UserId;
        orderIssueMessage.OrderId = orderId;
        var result = await orderService.ReportIssue(orderIssueMessage);

        return Ok(result);
    }


    [Route("{orderId}/issues")]
    [HttpGet]
    public async Task<IActionResult> GetAllIssuesByOrder(string orderId)
    {
        var result = await orderService.GetIssuesByOrderId(orderId);

        return Ok(result);
    }

    [Route("{orderId}/issues/{issueId}")]
    [HttpGet]
    public async Task<IActionResult> GetIssueById(string orderId, string issueId)
    {
        var result = await orderService.GetIssueById(orderId, issueId);

        return Ok(result);
    }

    /// <summary>
    /// The literal latest segment takes precedence over the {issueId} template, so GET
    /// /Orders/x/issues/latest reaches this action and not GetIssueById.
    /// </summary>
    [Route("{orderId}/issues/latest")]
    [HttpGet]
    public async Task<IActionResult> GetLatestIssueMessage(string orderId)
    {
        var result = await orderService.GetLastIssueMessage(orderId);

        return Ok(result);
    }

    /// <summary>
    /// Takes a batch of orders in one PATCH to /Orders/orderInRoute, with no route id in the path,
    /// and returns no body.
    /// </summary>
    [HttpPatch("orderInRoute")]
    public async Task<IActionResult> UpdateOrderInRoute(List<PickupOrder> orders)
    {

        await orderService.UpdateOrderInRoute(orders);

        return Ok();
    }

    /// <summary>
    /// Exposed as completeOrderCreation; the action only forwards the order id and the caller's id
    /// to CompleteOrderCreation.
    /// </summary>
    [Route("{orderId}/completeOrderCreation")]
    [HttpPost]
    public async Task<IActionResult> InformAdmins(string orderId)
    {

        await orderService.CompleteOrderCreation(orderId, user.UserId);

        return Ok();
    }

    [Route("{orderId}/sendSMSToCustomer")]
    [HttpPost]
    public async Task<IActionResult> SendSMSToCustomer(string orderId, SMSRequest sms)
    {
        // Only the Message property of the body is forwarded, together with the order id from the
        // route.
        await orderService.SendSMSToCustomer(orderId, sms.Message);
        return Ok();
    }

}
