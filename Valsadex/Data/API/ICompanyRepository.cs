/*
 * Repository contract for Company documents, with nothing added to the generic IRepository.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface ICompanyRepository : IRepository<Company>
{
}
