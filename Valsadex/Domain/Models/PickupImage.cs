/*
 * Image stored for an order, tagged with the order id and the uploading user's id.
 */
namespace Valsadex.Domain.Models;

public class PickupImage : BaseModel
{
    public string OrderId { get; set; }

    public string UserId { get; set; }

    public string Image { get; set; }
}
