/*
 * Company postal number link repository that takes all of its behaviour from MongoRepository over
 * the context-supplied collection.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class CompanyPostNumberRepository : MongoRepository<CompanyPostNumber>, ICompanyPostNumberRepository
{
    public CompanyPostNumberRepository(IMongoDBContext context) : base(context)
    {
    }
}
