/*
 * OrderLog repository that inherits every MongoDB operation from MongoRepository, with no
 * additions.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class OrderLogRepository : MongoRepository<OrderLog>, IOrderLogRepository
{
    public OrderLogRepository(IMongoDBContext context) : base(context)
    {
    }
}
