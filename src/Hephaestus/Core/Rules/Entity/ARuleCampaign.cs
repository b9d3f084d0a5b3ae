using Hephaestus.Core.Rules.Interfaces;

namespace Hephaestus.Core.Rules.Entity
{
    public abstract class ARuleCampaign<T> : IRuleCampaign<T>
    {
        /// <summary>
        /// Protected, so that only the storage entity's own Id is mapped.
        /// </summary>
        protected string Id { get; set; }
        public string CodConc { get; set; }
        public abstract string GetId();
    }
}
