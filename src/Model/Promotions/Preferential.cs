/*
 * Serializable offer entry within a Suggestion: a name, money, a discount and a list of presents.
 * Cart.AddSuggest walks these presents to assign their indexes.
 */
using System;
using System.Collections.Generic;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class Preferential
    {
        private List<Present> presents;
        private String name;
        private Decimal money;
        private Decimal discount;

        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        public Decimal Money
        {
            get { return money; }
            set { money = value; }
        }

        public Decimal Discount
        {
            get { return discount; }
            set { discount = value; }
        }

        public List<Present> Presents
        {
            get { return presents ?? (presents = new List<Present>()); }
            set { presents = value; }
        }
    }
}
