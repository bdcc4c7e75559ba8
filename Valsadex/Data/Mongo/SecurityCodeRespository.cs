/*
 * SecurityCode repository that inherits every MongoDB operation from MongoRepository, with no
 * additions.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class SecurityCodeRespository : MongoRepository<SecurityCode>, ISecurityCodeRespository
{
    public SecurityCodeRespository(IMongoDBContext context) : base(context)
    {
    }
}
