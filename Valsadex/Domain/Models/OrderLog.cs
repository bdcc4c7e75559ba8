/*
 * Audit entry recording which user performed which action on an order, and when.
 */
namespace Valsadex.Domain.Models;

public class OrderLog : BaseModel
{
    public string OrderId { get; set; }

    public string UserId { get; set; }

    public string Action { get; set; }

    public DateTime Created { get; set; }
}
