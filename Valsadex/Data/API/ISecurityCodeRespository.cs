/*
 * Repository contract for SecurityCode documents, with nothing beyond the generic IRepository
 * operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface ISecurityCodeRespository : IRepository<SecurityCode>
{
}
