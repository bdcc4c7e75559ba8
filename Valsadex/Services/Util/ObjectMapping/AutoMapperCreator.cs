/*
 * AutoMapper profile that maps CompanyUser onto CompanyUserDTO by matching member names.
 */
using AutoMapper;
using Valsadex.Domain.Models;
using Valsadex.Domain.Models.DTO;

namespace Valsadex.Services.Util.ObjectMapping;

public class AutoMapperCreator : Profile
{
    public AutoMapperCreator()
    {
        CreateMap<CompanyUser, CompanyUserDTO>();
    }
}
