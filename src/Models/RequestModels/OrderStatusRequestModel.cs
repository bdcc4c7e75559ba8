/*
 * Request body carrying the pickup status to set on an order.
 */
using Valsadex.Domain.Models;

namespace TaltaVel.Models.RequestModels;

public class OrderStatusRequestModel
{
    public PickupOrderStatus Status { get; set; }
}
