/*
 * Implements the empty factory contract without adding any members.
 */
using Valsadex.Data.API;

namespace Valsadex.Data.Mongo;

public class RepositoryFactory : IRepositoryFactory
{
}
