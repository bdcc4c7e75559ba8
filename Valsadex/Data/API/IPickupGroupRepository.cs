/*
 * Repository contract for PickupGroup documents, with nothing added to the generic operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface IPickupGroupRepository : IRepository<PickupGroup>
{
}
