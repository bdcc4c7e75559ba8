/*
 * Maps the User with AutoMapper, then copies IsAdmin and IsPickupUser from the CompanyUser, which
 * therefore must not be null.
 */
using AutoMapper;
using TaltaVel.Models.ResponseModels;
using Valsadex.Domain.Models;

namespace TaltaVel.Util.ModelMapping;

public class RESTModelAutoMapper : IRESTModelMapper
{
    private readonly IMapper mapper;

    public RESTModelAutoMapper(IMapper mapper)
    {
        this.mapper = mapper;
    }

    public UserResponseModel GetUserResponseModel(User user, CompanyUser companyUser)
    {
        var model = mapper.Map<UserResponseModel>(user);
        model.IsAdmin = companyUser.IsAdmin;
        model.IsPickupUser = companyUser.IsPickupUser;
        return model;
    }
}
