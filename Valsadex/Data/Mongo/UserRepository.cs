/*
 * User repository that inherits every MongoDB operation from MongoRepository unchanged.
 */
using Valsadex.Data.API;
using Valsadex.Domain.Models;

namespace Valsadex.Data.Mongo;

public class UserRepository : MongoRepository<User>, IUserRepository
{
    public UserRepository(IMongoDBContext context) : base(context)
    {
    }
}
