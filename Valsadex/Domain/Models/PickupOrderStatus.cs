/*
 * Lifecycle stages of an order. The MongoDB driver stores them as integers by default, so
 * reordering the members changes the meaning of stored values.
 */
namespace Valsadex.Domain.Models;

public enum PickupOrderStatus
{
    Created,
    Ordered,
    PickedUp
}
