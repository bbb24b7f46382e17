namespace Selnotec.Services
{
    public class UnitOfWorkDefinition : IUnitOfWorkDefinition
    {
        /// <summary>
        /// The definition the services ask their unit of work factory for.
        /// </summary>
        public static readonly UnitOfWorkDefinition DefaultDefinition = new UnitOfWorkDefinition();
    }
}
