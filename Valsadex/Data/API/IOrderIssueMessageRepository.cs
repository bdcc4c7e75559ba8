/*
 * Repository contract for order issue messages, relying only on the generic operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface IOrderIssueMessageRepository : IRepository<OrderIssueMessage>
{
}
