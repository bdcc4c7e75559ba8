/*
 * Repository contract for PickupImage documents, with nothing beyond the generic IRepository.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface IPickupImageRepository : IRepository<PickupImage>
{
}
