/*
 * Combines a User and a CompanyUser into one UserResponseModel.
 */
using TaltaVel.Models.ResponseModels;
using Valsadex.Domain.Models;

namespace TaltaVel.Util.ModelMapping;

public interface IRESTModelMapper
{
    UserResponseModel GetUserResponseModel(User user, CompanyUser companyUser);
}
