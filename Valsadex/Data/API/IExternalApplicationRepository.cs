/*
 * Repository contract for ExternalApplication documents, inheriting only the generic operations.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface IExternalApplicationRepository : IRepository<ExternalApplication>
{
}
