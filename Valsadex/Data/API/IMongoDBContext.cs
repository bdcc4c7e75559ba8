/*
 * Hands out a typed MongoDB collection for any document type asked for.
 */
using MongoDB.Driver;

namespace Valsadex.Data.API;

public interface IMongoDBContext
{
    IMongoCollection<T> GetCollection<T>();
}
