namespace Hephaestus.Core.Rules.Interfaces
{
    /// <summary>
    /// A rule campaign for vehicles of type T, kept per dealer code.
    /// </summary>
    public interface IRuleCampaign<T>
    {
        string CodConc { get; set; }
        string GetId();
    }
}
