/*
 * Connection string and database name that MongoDBContext uses to open its database.
 */
namespace Valsadex.Data.Mongo.Configuration;

public class DatabaseSettings
{
    public string ConnectionString { get; set; }

    public string DatabaseName { get; set; }
}
