/*
 * Repository contract for CompanyUser membership documents, with nothing beyond the generic
 * IRepository.
 */
using Valsadex.Domain.Models;

namespace Valsadex.Data.API;

public interface ICompanyUserRespoitory : IRepository<CompanyUser>
{
}
