/*
 * Serializable record of a present a user picked, holding the chosen product, its SKU string and
 * two integer point values. All members are plain accessors, and nothing here keeps GivenPoint and
 * GivenPointSubtotal consistent.
 */
using Selnotec.Domain.Model.Products;
using System;
namespace Selnotec.Domain.Model.Promotions
{
    ///<summary>
    ///选择赠品
    ///</summary>
    [Serializable]
    public class SelectedPresent
    {
        private int givenPoint;

        private int givenPointSubtotal;

        /// <summary>
        /// 用户选择的产品
        /// </summary>
        private Product selectedProduct;

        ///<summary>
        ///产品序列编号
        ///</summary>
        private string sku;

        public string SKU
        {
            get { return sku; }
            set { sku = value; }
        }

        public Product SelectedProduct
        {
            get { return selectedProduct; }
            set { selectedProduct = value; }
        }

        public int GivenPoint
        {
            get { return givenPoint; }
            set { givenPoint = value; }
        }

        public int GivenPointSubtotal
        {
            get { return givenPointSubtotal; }
            set { givenPointSubtotal = value; }
        }
    }
}
