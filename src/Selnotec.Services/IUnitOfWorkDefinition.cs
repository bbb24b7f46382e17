namespace Selnotec.Services
{
    /// <summary>
    /// Describes the unit of work that IUnitOfWorkFactory.GetInstance is asked for.
    /// </summary>
    public interface IUnitOfWorkDefinition
    {
    }
}
