namespace Zaltanix.Frameworks.MVC
{
    /// <summary>
    /// A model that views show; its id names it among the others of its kind.
    /// </summary>
    public interface IModel
    {
        string Id { get; set; }
    }
}
