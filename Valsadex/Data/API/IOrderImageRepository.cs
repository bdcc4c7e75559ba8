/*
 * Repository contract for OrderImage documents, with nothing beyond the generic IRepository
 * operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface IOrderImageRepository : IRepository<OrderImage>
{
}
