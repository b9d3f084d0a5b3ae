/*
 * Id-based store for rule campaigns, plus a lookup of campaigns by dealer code.
 */
using Hephaestus.Core.Interfaces;
using System.Collections.Generic;

namespace Hephaestus.Core.Rules.Interfaces
{
    public interface IRuleCampaignRepository<T> : IBaseRepository<IRuleCampaign<T>>
    {
        IEnumerable<IRuleCampaign<T>> GetByCodConc(string codconc);
    }
}
