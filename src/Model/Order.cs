/*
 * Holds one order's buyer, delivery and payment details together with its line items, as plain
 * fields behind get/set properties. Nothing here validates or derives a value. Price is stored as
 * given and is not computed from OrderItems. IsNew and Id are whatever the caller sets. Every
 * field starts at its type default, so the strings and OrderItems are null until they are
 * assigned.
 */
using System.Collections.Generic;

namespace Selnotec.Domain.Model {
    public class Order {
        private string addressee;
        private string area;
        private string city;
        private string countryID;
        private long id;
        private bool isNew;
        private string moneyType;
        /// <summary>
        /// No list is created here, so OrderItems is null on a new Order. The getter hands back the
        /// stored list itself, so changes made through it show up in the order.
        /// </summary>
        private IList<OrderItem> orderItems;
        private decimal price;
        private string province;
        private string userName;
        private string userTrueName;
        private int userType;

        public IList<OrderItem> OrderItems {
            get { return orderItems; }
            set { orderItems = value; }
        }

        public string UserName {
            get { return userName; }
            set { userName = value; }
        }

        public int UserType {
            get { return userType; }
            set { userType = value; }
        }

        public string MoneyType {
            get { return moneyType; }
            set { moneyType = value; }
        }

        public decimal Price {
            get { return price; }
            set { price = value; }
        }

        public string Addressee {
            get { return addressee; }
            set { addressee = value; }
        }

        public string CountryID {
            get { return countryID; }
            set { countryID = value; }
        }

        public string Province {
            get { return province; }
            set { province = value; }
        }

        public string City {
            get { return city; }
            set { city = value; }
        }

        public string Area {
            get { return area; }
            set { area = value; }
        }

        public bool IsNew {
            get { return isNew; }
            set { isNew = value; }
        }

        public string UserTrueName {
            get { return userTrueName; }
            set { userTrueName = value; }
        }

        public long Id {
            get { return id; }
            set { id = value; }
        }

    }

}
