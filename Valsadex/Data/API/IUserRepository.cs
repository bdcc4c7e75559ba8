/*
 * Repository contract for User documents, with nothing added to the generic operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface IUserRepository : IRepository<User>
{
}
