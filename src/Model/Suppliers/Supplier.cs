namespace Selnotec.Domain.Model.Suppliers
{
    /// <summary>
    /// 供应商实体类
    /// </summary>
    public class Supplier
    {
        /// <summary>
        /// 供应商id
        /// </summary>
        private int id;
        /// <summary>
        /// 供应商名称
        /// </summary>
        private string name;
        /// <summary>
        /// 供应商类型
        /// </summary>
        private SupplierType supplierType;
        /// <summary>
        /// 联系人
        /// </summary>
        private string linkman;
        /// <summary>
        /// 联系电话
        /// </summary>
        private string phone;
        /// <summary>
        /// 省份
        /// </summary>
        private string province;
        /// <summary>
        /// 城市
        /// </summary>
        private string city;
        /// <summary>
        /// 地址
        /// </summary>
        private string address;
        /// <summary>
        /// 邮政编码
        /// </summary>
        private string postalcode;
        /// <summary>
        /// 开户行
        /// </summary>
        private string bank;
        /// <summary>
        /// 银行账号
        /// </summary>
        private string bankAccount;
        /// <summary>
        /// 开户名
        /// </summary>
        private string bankCard;
        /// <summary>
        /// 是否完成期衣服供应商控制
        /// </summary>
        private bool isFinishClothes;
        /// <summary>
        /// 供应商税率
        /// </summary>
        private decimal taxRate;
        /// <summary>
        /// 供应商状态
        /// </summary>
        private short status;
        /// <summary>
        /// 供应商编码
        /// </summary>
        private string supplierCode;
        /// <summary>
        /// Email
        /// </summary>
        private string email;
        /// <summary>
        /// 手机号
        /// </summary>
        private string mobile;
        /// <summary>
        /// 退货地址
        /// </summary>
        private string returnAddress;

        /// <summary>
        /// Get And Set id
        /// </summary>
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }

        }
        /// <summary>
        /// Get And Set name
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }

        }
        /// <summary>
        /// Get And Set SupplierType
        /// </summary>
        public SupplierType SupplierType
        {
            get
            {
                return supplierType;
            }
            set
            {
                supplierType = value;
            }

        }
        /// <summary>
        /// Get And Set Linkman
        /// </summary>
        public string Linkman
        {
            get
            {
                return linkman;
            }
            set
            {
                linkman = value;
            }

        }
        /// <summary>
        /// Get And Set Phone
        /// </summary>
        public string Phone
        {
            get
            {
                return phone;
            }
            set
            {
                phone = value;
            }

        }
        /// <summary>
        /// Get And Set Province
        /// </summary>
        public string Province
        {
            get
            {
                return province;
            }
            set
            {
                province = value;
            }

        }
        /// <summary>
        /// Get And Set City
        /// </summary>
        public string City
        {
            get
            {
                return city;
            }
            set
            {
                city = value;
            }

        }
        /// <summary>
        /// Get And Set Address
        /// </summary>
        public string Address
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
            }

        }
        /// <summary>
        /// Get And Set Postalcode
        /// </summary>
        public string Postalcode
        {
            get
            {
                return postalcode;
            }
            set
            {
                postalcode = value;
            }

        }
        /// <summary>
        /// Get And Set Bank
        /// </summary>
        public string Bank
        {
            get
            {
                return bank;
            }
            set
            {
                bank = value;
            }

        }
        /// <summary>
        /// Get And Set BankAccount
        /// </summary>
        public string BankAccount
        {
            get
            {
                return bankAccount;
            }
            set
            {
                bankAccount = value;
            }

        }
        /// <summary>
        /// Get And Set BankCard
        /// </summary>
        public string BankCard
        {
            get
            {
                return bankCard;
            }
            set
            {
                bankCard = value;
            }

        }
        /// <summary>
        /// Get And Set IsFinishClothes
        /// </summary>
        public bool IsFinishClothes
        {
            get
            {
                return isFinishClothes;
            }
            set
            {
                isFinishClothes = value;
            }

        }
        /// <summary>
        /// Get And Set TaxRate
        /// </summary>
        public decimal TaxRate
        {
            get
            {
                return taxRate;
            }
            set
            {
                taxRate = value;
            }

        }
        /// <summary>
        /// Get And Set Status
        /// </summary>
        public short Status
        {
            get
            {
                return status;
            }
            set
            {
                status = value;
            }

        }
        /// <summary>
        /// Get And Set SupplierCode
        /// </summary>
        public string SupplierCode
        {
            get
            {
                return supplierCode;
            }
            set
            {
                supplierCode = value;
            }

        }
        /// <summary>
        /// Get And Set Email
        /// </summary>
        public string Email
        {
            get
            {
                return email;
            }
            set
            {
                email = value;
            }

        }
        /// <summary>
        /// Get And Set Mobile
        /// </summary>
        public string Mobile
        {
            get
            {
                return mobile;
            }
            set
            {
                mobile = value;
            }

        }
        /// <summary>
        /// Get And Set ReturnAddress
        /// </summary>
        public string ReturnAddress
        {
            get
            {
                return returnAddress;
            }
            set
            {
                returnAddress = value;
            }

        }

        /// <summary>
        /// Parameterless constructor leaves every field at its default, for use by code that fills
        /// properties one by one.
        /// </summary>
        public Supplier() { }


        /// <summary>
        /// Status is not a parameter, so a supplier built here starts with status 0 until Status is
        /// set.
        /// </summary>
        public Supplier(int id, string name, SupplierType supplierType, string linkman, string phone, string province, string city, string address, string postalcode, string bank, string bankAccount, string bankCard, bool isFinishClothes, decimal taxRate, string supplierCode, string email, string mobile, string returnAddress)
        {
            this.id = id;
            this.name = name;
            this.supplierType = supplierType;
            this.linkman = linkman;
            this.phone = phone;
            this.province = province;
            this.city = city;
            this.address = address;
            this.postalcode = postalcode;
            this.bank = bank;
            this.bankAccount = bankAccount;
            this.bankCard = bankCard;
            this.isFinishClothes = isFinishClothes;
            this.taxRate = taxRate;
            this.supplierCode = supplierCode;
            this.email = email;
            this.mobile = mobile;
            this.returnAddress = returnAddress;
        }
    }
}
