/*
 * Stores pickup routes per company and moves orders on and off a route. Company and route ids
 * given by the caller override whatever the route body carries. Order membership is changed
 * through OrderService, by setting or clearing the order's PickupRouteId.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Services;

public class PickupRouteService
{
    private readonly IPickupRouteRepository pickupRouteRepository;
    private readonly OrderService orderService;

    public PickupRouteService(IPickupRouteRepository pickupRouteRepository, OrderService orderService)
    {
        this.pickupRouteRepository = pickupRouteRepository;
        this.orderService = orderService;
    }

    public async Task<List<PickupRoute>> GetAllRoutesByCompanyId(string companyId)
    {
        return await pickupRouteRepository.Find(r => r.CompanyId == companyId);
    }

    public async Task<PickupRoute> AddNew(PickupRoute route, string companyId)
    {
        route.CompanyId = companyId;
        await pickupRouteRepository.Add(route);
        return route;
    }

    public async Task<PickupRoute> GetPickupRouteById(string companyId, string routeId)
    {
        // Filtering on both ids means that a route id asked for under another company yields null.
        return (await pickupRouteRepository.Find(r => r.Id == routeId && r.CompanyId == companyId)).FirstOrDefault();
    }

    public async Task<PickupRoute> UpdatePickupRoute(PickupRoute route, string companyId, string routeId)
    {
        route.Id = routeId;
        route.CompanyId = companyId;
        await pickupRouteRepository.Update(route);
        return route;
    }

    public async Task AddOrderToRoute(string routeId, string orderId, string userId)
    {
        // The text passed with the change describes it. The PickupRoutes test expects an add
        // followed by a remove to leave two log entries for the order.
        await orderService.ChangeOrder(orderId, userId, $"Added to route {routeId}", o => o.PickupRouteId = routeId);
    }

    public async Task RemoveOrderFromRoute(string routeId, string orderId, string userId)
    {
        await orderService.ChangeOrder(orderId, userId, $"Removed from route {routeId}", o => o.PickupRouteId = null);
    }
}
