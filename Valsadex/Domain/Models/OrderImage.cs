/*
 * Image attached to a pickup order, kept as a string together with the order id.
 */
namespace Valsadex.Domain.Models;

public class OrderImage : BaseModel
{
    public string OrderId { get; set; }

    public string Image { get; set; }
}
