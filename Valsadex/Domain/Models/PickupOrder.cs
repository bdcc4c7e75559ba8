/*
 * Pickup order with the customer's contact details, address and postal number, and links to its
 * group, company and route. It also holds its position in that route, its lifecycle status, the
 * chosen default image and the creator's user id.
 */
namespace Valsadex.Domain.Models;

public class PickupOrder : BaseModel
{
    public string CustomerName { get; set; }

    public string CustomerMobileNumber { get; set; }

    public string Address { get; set; }

    public string PostNumber { get; set; }

    public string PickupGroupId { get; set; }

    public string CompanyId { get; set; }

    public string PickupRouteId { get; set; }

    public int OrderInRoute { get; set; }

    public PickupOrderStatus Status { get; set; }

    public string DefaultImageId { get; set; }

    public string CreatedBy { get; set; }
}
