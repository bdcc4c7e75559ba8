/*
 * Repository contract for PickupRoute documents, using only the generic IRepository operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface IPickupRouteRepository : IRepository<PickupRoute>
{
}
