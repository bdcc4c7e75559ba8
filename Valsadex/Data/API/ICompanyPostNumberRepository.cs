/*
 * Repository contract for company postal number links, using only the generic IRepository
 * operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface ICompanyPostNumberRepository : IRepository<CompanyPostNumber>
{
}
