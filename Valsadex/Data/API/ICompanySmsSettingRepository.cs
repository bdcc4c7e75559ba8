/*
 * Repository contract for per-company SMS settings, relying only on the generic operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface ICompanySmsSettingRepository : IRepository<CompanySmsSetting>
{
}
