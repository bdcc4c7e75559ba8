/*
 * Repository contract for OrderLog audit entries, with nothing beyond the generic IRepository.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface IOrderLogRepository : IRepository<OrderLog>
{
}
