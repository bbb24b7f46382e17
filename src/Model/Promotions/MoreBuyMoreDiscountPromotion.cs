/*
 * Promotion defined by a set of products to buy and a table from int keys to decimal values, both
 * created empty on first read. Until it has been online it can be replaced freely; afterwards only
 * its buy set changes.
 */
using System;
using Selnotec.Common;
using Selnotec.DataStructure.Collections;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    public class MoreBuyMoreDiscountPromotion : PromotionBase
    {
        private ProductSet buySet;
        private SerializableDictionary<int, decimal> priceTable;
        
        public ProductSet BuySet
        {
            get { return buySet ?? ( buySet = new ProductSet() ); }
            set { buySet = value; }
        }
        
        public SerializableDictionary<int, decimal> PriceTable
        {
            get { return priceTable ?? ( priceTable = new SerializableDictionary<int, decimal>() ); }
            set { priceTable = value; }
        }

        public override void ChangeTo(IPromotion promotion)
        {
            base.ChangeTo(promotion);

            // Throws InvalidCastException if the other promotion is a different type, after the
            // base change has already run.
            MoreBuyMoreDiscountPromotion moreBuyMoreDiscountPromotion = (MoreBuyMoreDiscountPromotion)promotion;
            if (!IsEverOnline)
            {
                // Never online: the set and table are replaced by references to the other
                // promotion's objects.
                BuySet = moreBuyMoreDiscountPromotion.BuySet;
                PriceTable = moreBuyMoreDiscountPromotion.PriceTable;
                return;
            }

            try
            {
                // Once online, the price table is kept and the buy set is changed in place; a
                // DomainException from that is rethrown as CannotChangePromotionException naming
                // both promotions.
                BuySet.ChangeOnlinedTo(moreBuyMoreDiscountPromotion.BuySet);
            }
            catch ( DomainException ex )
            {
                throw new CannotChangePromotionException( string.Format( "Can not change promotion: {0}.", ex.Message ), this, promotion );
            }
        }

        public override bool IsRelatedProduct(Product product)
        {
            if (BuySet.Contains(product))
            {
                if (isAllowWithSpecialOfferFor(product))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
