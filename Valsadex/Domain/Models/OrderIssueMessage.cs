/*
 * Message about a problem with an order, holding the sender id and a UTC creation time that
 * OrderService sets.
 */
namespace Valsadex.Domain.Models;

public class OrderIssueMessage : BaseModel
{
    public string OrderId { get; set; }

    public string SenderId { get; set; }

    public string Message { get; set; }

    public DateTime Created { get; set; }
}
