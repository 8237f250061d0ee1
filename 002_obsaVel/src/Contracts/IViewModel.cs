namespace obsaVel.Contracts
{
    /// <summary>
    /// Marks the classes that back a view.
    /// </summary>
    public interface IViewModel
    {
    }
}
