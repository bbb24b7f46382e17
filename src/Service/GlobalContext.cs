/*
 * Implements IGlobalContext without declaring any members of its own.
 */
using System.Runtime.CompilerServices;
using System.Security.Cryptography;

namespace Selnotec.Domain.Service
{
    public class GlobalContext : IGlobalContext
    {
    }
}
