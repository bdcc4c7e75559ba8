/*
 * PickupRoute repository that inherits every MongoDB operation from MongoRepository, with no
 * additions.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class PickupRouteRepository : MongoRepository<PickupRoute>, IPickupRouteRepository
{
    public PickupRouteRepository(IMongoDBContext context) : base(context)
    {
    }
}
