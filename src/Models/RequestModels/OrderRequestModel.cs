/*
 * Request body that carries an image id for an order.
 */
namespace TaltaVel.Models.RequestModels;

public class OrderRequestModel
{
    public string ImageId { get; set; }
}
