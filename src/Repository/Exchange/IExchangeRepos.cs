/*
 * Exchanges points for a gift card batch; one overload also records client name and IP.
 */
using Selnotec.Domain.Model.Exchange;

namespace Selnotec.Domain.Repository.Exchange
{
    public interface IExchangeRepos
    {
        int ExchangeGiftCardOnPoints(int userID, string cardNoBatch);
        int ExchangeGiftCardOnPoints(int userID, string cardNoBatch, string clientUserName, string clientIP);
    }
}
