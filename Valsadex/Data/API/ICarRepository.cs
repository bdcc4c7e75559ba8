/*
 * Repository contract for Car documents, with nothing beyond the generic IRepository operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface ICarRepository : IRepository<Car>
{
}
