using Microsoft.Extensions.Configuration;

namespace Hephaestus.Data.MongoDB.Model
{
    /// <summary>
    /// Classe para configuração das credenciais do mongo
    /// </summary>
    public class MongoSettings
    {
        /// <summary>
        /// Connection string parsed by MongoUrl, which throws if it is malformed.
        /// </summary>
        public string Connection { get; set; }
        public string DatabaseName { get; set; }

    }
}
