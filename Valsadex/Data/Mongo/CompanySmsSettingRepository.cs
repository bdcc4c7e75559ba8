/*
 * Per-company SMS setting repository that takes all of its behaviour from MongoRepository over the
 * context-supplied collection.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class CompanySmsSettingRepository : MongoRepository<CompanySmsSetting>, ICompanySmsSettingRepository
{
    public CompanySmsSettingRepository(IMongoDBContext context) : base(context)
    {
    }
}
