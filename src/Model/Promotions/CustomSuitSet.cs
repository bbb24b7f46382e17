/*
 * Holds an amount and a list of suit id strings; SelfSuitIds creates and keeps an empty list on
 * first read, so callers can add to it directly.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class CustomSuitSet
    {
        private int amount;
        private List<string> selfSuitIds;

        public int Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public List<string> SelfSuitIds
        {
            get { return selfSuitIds ?? (selfSuitIds = new List<string>()); }
            set { selfSuitIds = value; }
        }
    }
}
