/*
 * AutoMapper profile that maps User onto UserResponseModel by matching member names.
 */
using AutoMapper;
using TaltaVel.Models.ResponseModels;
using Valsadex.Domain.Models;

namespace TaltaVel.Util.ModelMapping;

public class RESTModelProfile : Profile
{
    public RESTModelProfile()
    {
        CreateMap<User, UserResponseModel>();
    }
}
