/*
 * Maps a rule campaign to MongoDB by hiding the base Id with an ObjectId stored as the document's
 * _id.
 */
using Hephaestus.Core.Rules.Entity;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace Hephaestus.Data.MongoDB.Entity
{
    public class RuleCampaign<T> : ARuleCampaign<T>
    {
        [BsonRepresentation(BsonType.ObjectId)]
        [BsonId]
        public new ObjectId Id { get; set; }
        /// <summary>
        /// Gives the 24-character hex form that BaseRepository parses back with new ObjectId.
        /// </summary>
        public override string GetId()
        {
            return Id.ToString();
        }
    }
}
