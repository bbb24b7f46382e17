/*
 * Supplies the database server's current time instead of the local clock.
 */
using System;

namespace Selnotec.Domain.Repository
{
    public interface ITimeRepos
    {
        DateTime GetDbServerTime();
    }
}
