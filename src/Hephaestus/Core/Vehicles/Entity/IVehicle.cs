namespace Hephaestus.Core.Vehicles.Entity
{
    /// <summary>
    /// The vehicle that rule campaigns and rule collections apply to.
    /// </summary>
    public interface IVehicle
    {
    }
}
