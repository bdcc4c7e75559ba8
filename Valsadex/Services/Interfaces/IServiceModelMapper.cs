/*
 * Contract for combining a company membership and its user into a CompanyUserDTO.
 */
using Valsadex.Domain.Models;
using Valsadex.Domain.Models.DTO;

namespace Valsadex.Services.Interfaces;

public interface IServiceModelMapper
{
    CompanyUserDTO GetCompanyUserDTO(CompanyUser companyUser, User user);
}
