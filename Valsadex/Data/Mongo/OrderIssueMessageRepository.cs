/*
 * Order issue message repository that inherits all of its operations from MongoRepository, working
 * on the context-supplied collection.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class OrderIssueMessageRepository : MongoRepository<OrderIssueMessage>, IOrderIssueMessageRepository
{
    public OrderIssueMessageRepository(IMongoDBContext context) : base(context)
    {
    }
}
