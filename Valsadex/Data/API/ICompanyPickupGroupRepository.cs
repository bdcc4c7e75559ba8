/*
 * Repository contract for company-to-pickup-group link documents, using only the generic
 * operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface ICompanyPickupGroupRepository : IRepository<CompanyPickupGroup>
{
}
