/*
 * ExternalApplication repository that takes all of its behaviour from MongoRepository, working on
 * the collection the injected context supplies.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class ExternalApplicationRepository : MongoRepository<ExternalApplication>, IExternalApplicationRepository
{
    public ExternalApplicationRepository(IMongoDBContext context) : base(context)
    {
    }
}
