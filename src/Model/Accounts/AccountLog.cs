/*
 * Holds one account movement as plain fields: amount, resulting balance, direction, source form,
 * operator, IP, time and a remark. Only Direction is computed; every other property stores and
 * returns its field unchanged, with no checks.
 */
using System;

namespace Selnotec.Domain.Model.Accounts
{
    public class AccountLog
    {
        private decimal amount;

        private decimal balance;

        private string byPeople;

        private bool depositDirection;

        private string formCode;

        private string formType;

        private string id;

        private string inputMan;

        private string ip;

        /// <summary>
        /// Stays at DateTime.MinValue, the struct default, until OperTime is assigned.
        /// </summary>
        private DateTime operTime;

        private string paymentTypeId;

        private string remark;

        public AccountLog()
        {
            
        }

        /// <summary>
        /// Read-only and derived on each get from DepositDirection: true gives the deposit label
        /// "存入", false gives the withdrawal label "取出". It has no field of its own, so it always
        /// follows DepositDirection.
        /// </summary>
        public string Direction
        {
            get
            {
                return DepositDirection ? "存入" : "取出";
            }
        }

        public bool DepositDirection
        {
            get { return depositDirection; }
            set { depositDirection = value; }
        }

        public string FormCode
        {
            get { return formCode; }
            set { formCode = value; }
        }

        public string FormType
        {
            get { return formType; }
            set { formType = value; }
        }

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public decimal Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public DateTime OperTime
        {
            get { return operTime; }
            set { operTime = value; }
        }

        public string PaymentTypeId
        {
            get { return paymentTypeId; }
            set { paymentTypeId = value; }
        }

        public string InputMan
        {
            get { return inputMan; }
            set { inputMan = value; }
        }

        public string ByPeople
        {
            get { return byPeople; }
            set { byPeople = value; }
        }

        public string Remark
        {
            get { return remark; }
            set { remark = value; }
        }

        public string Ip
        {
            get { return ip; }
            set { ip = value; }
        }

        /// <summary>
        /// Stored as given; nothing in this class recomputes it from Amount or Direction, so
        /// whoever fills the record has to keep the two consistent.
        /// </summary>
        public decimal Balance
        {
            get { return balance; }
            set { balance = value; }
        }
    }
}
