/*
 * Repository contract for PickupOrder documents, using only the generic IRepository operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface IOrdersRepository : IRepository<PickupOrder>
{
}
