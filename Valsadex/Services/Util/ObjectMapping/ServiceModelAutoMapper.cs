/*
 * Builds a CompanyUserDTO by mapping the CompanyUser through AutoMapper. It then sets Name and
 * Email from the separate User, overriding anything the mapping filled in.
 */
using AutoMapper;
using Valsadex.Domain.Models;
using Valsadex.Domain.Models.DTO;
using Valsadex.Services.Interfaces;

namespace Valsadex.Services.Util.ObjectMapping;

public class ServiceModelAutoMapper : IServiceModelMapper
{
    private readonly IMapper mapper;

    public ServiceModelAutoMapper(IMapper mapper)
    {
        this.mapper = mapper;
    }

    public CompanyUserDTO GetCompanyUserDTO(CompanyUser companyUser, User user)
    {
        var dto = mapper.Map<CompanyUserDTO>(companyUser);
        dto.Name = user.Name;
        dto.Email = user.Email;
        return dto;
    }
}
