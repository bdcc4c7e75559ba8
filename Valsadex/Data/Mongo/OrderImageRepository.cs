/*
 * OrderImage repository that inherits every MongoDB operation from MongoRepository, with no
 * additions.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class OrderImageRepository : MongoRepository<OrderImage>, IOrderImageRepository
{
    public OrderImageRepository(IMongoDBContext context) : base(context)
    {
    }
}
