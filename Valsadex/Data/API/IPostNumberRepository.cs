/*
 * Repository contract for PostNumber register rows, with nothing beyond the generic operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface IPostNumberRepository : IRepository<PostNumber>
{
}
