/*
 * Opens the configured MongoDB database once, at construction, and hands out collections named
 * after each model's type.
 */
using MongoDB.Driver;
using Valsadex.Data.API;
using Valsadex.Data.Mongo.Configuration;

namespace Valsadex.Data.Mongo;

public class MongoDBContext : IMongoDBContext
{
    private readonly IMongoDatabase database;

    public MongoDBContext(DatabaseSettings settings)
    {
        database = new MongoClient(settings.ConnectionString).GetDatabase(settings.DatabaseName);
    }

    public IMongoCollection<T> GetCollection<T>()
    {
        // The collection name is the simple type name, so renaming a model class changes which
        // collection it reads and writes.
        return database.GetCollection<T>(typeof(T).Name);
    }
}
