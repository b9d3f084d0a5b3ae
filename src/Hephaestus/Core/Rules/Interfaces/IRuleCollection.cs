namespace Hephaestus.Core.Rules.Interfaces
{
    /// <summary>
    /// A rule collection for vehicles of type T, kept per dealer code.
    /// </summary>
    public interface IRuleCollection<T>
    {
        string CodConc { get; set; }
        string GetId();
    }
}
