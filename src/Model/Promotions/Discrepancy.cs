/*
 * Serializable record of a shortfall inside a Suggestion, with a name, tag, amount, money value
 * and the BuySet it refers to.
 */
using System;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class Discrepancy
    {
        private ProductSet buySet;
        private String name;
        private String tag;
        private int amount;
        private decimal money;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public String Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public int Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public decimal Money
        {
            get { return money; }
            set { money = value; }
        }

        public ProductSet BuySet
        {
            // Created empty on first read, so this never returns null.
            get { return buySet ?? (buySet = new ProductSet()); }
            set { buySet = value; }
        }
    }
}
