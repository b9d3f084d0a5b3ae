/*
 * Gives repositories a typed MongoDB collection, looked up by name.
 */
using MongoDB.Driver;

namespace Hephaestus.Data.MongoDB.Interfaces
{
    public interface IMongoDBContext
    {
        IMongoCollection<T> GetCollection<T>(string name);
    }
}
