/*
 * Request body that carries a single order id.
 */
namespace TaltaVel.Models.RequestModels;

public class OrderIdRequestModel
{
    public string OrderId { get; set; }
}
