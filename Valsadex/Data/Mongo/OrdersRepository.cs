/*
 * PickupOrder repository that inherits every MongoDB operation from MongoRepository unchanged.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class OrdersRepository : MongoRepository<PickupOrder>, IOrdersRepository
{
    public OrdersRepository(IMongoDBContext context) : base(context)
    {
    }
}
