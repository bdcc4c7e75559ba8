/*
 * Company-to-pickup-group link repository that takes all of its behaviour from MongoRepository
 * over the context-supplied collection.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class CompanyPickupGroupRepository : MongoRepository<CompanyPickupGroup>, ICompanyPickupGroupRepository
{
    public CompanyPickupGroupRepository(IMongoDBContext context) : base(context)
    {
    }
}
