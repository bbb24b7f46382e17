/*
 * An Account subtype whose three constructors pass straight to the matching Account base
 * constructors and add no members.
 */
using System;

namespace Selnotec.Domain.Model.Accounts
{
	public class TransferAccount:Account
	{
		public TransferAccount()
 			:base()
        {
		}

		public TransferAccount(decimal initBalance)
 			:base(initBalance)
        {
		}

		public TransferAccount(String userId,decimal initBalance)
 			:base(userId,initBalance)
        {
		}
	}
}
