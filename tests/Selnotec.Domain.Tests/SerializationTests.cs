/*
 * Tests that a promotion carrying dictionary-valued tables survives XML serialization declared
 * through the base type, and cloning by serialization. One builder produces the promotion and one
 * helper turns a list of promotions into XML. Comparing that XML before and after a round trip is
 * the main equality check.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Selnotec.Domain.Model.Promotions;
using Selnotec.Util.Extensions;
using Xunit;

namespace Selnotec.Domain.Tests
{
    public class SerializationTests
    {
        /// <summary>
        /// PriceTable maps quantity to price here, with entries 2 to 150 and 3 to 200. ImageSets
        /// maps a key to a list of image names.
        /// </summary>
        static MoreBuyMoreDiscountPromotion PromotionWithTables()
        {
            MoreBuyMoreDiscountPromotion promotion = new MoreBuyMoreDiscountPromotion { Id = "M1", Name = "多买多优惠", BuySet = Shop.Set("P1", "P2") };
            promotion.PriceTable.Add(2, 150m);
            promotion.PriceTable.Add(3, 200m);
            promotion.ImageSets = new Selnotec.DataStructure.Collections.SerializableDictionary<string, List<string>> { { "list", new List<string> { "a.png", "b.png" } } };
            return promotion;
        }

        /// <summary>
        /// Serializes as a list of the base type, so the concrete promotion type has to be written
        /// and recognized through the base declaration.
        /// </summary>
        static string ToXml(List<PromotionBase> promotions)
        {
            StringWriter writer = new StringWriter();
            new XmlSerializer(typeof(List<PromotionBase>)).Serialize(writer, promotions);
            return writer.ToString();
        }

        [Fact]
        public void PromotionWithTablesComesBackEqualThroughXmlSerializer()
        {
            string xml = ToXml(new List<PromotionBase> { PromotionWithTables() });

            var read = (List<PromotionBase>)new XmlSerializer(typeof(List<PromotionBase>)).Deserialize(new StringReader(xml));

            MoreBuyMoreDiscountPromotion promotion = Assert.IsType<MoreBuyMoreDiscountPromotion>(Assert.Single(read));
            Assert.Equal(200m, promotion.PriceTable[3]);
            Assert.Equal(new[] { "a.png", "b.png" }, promotion.ImageSets["list"]);
            // Re-serializing what was read must reproduce the first XML exactly, covering every
            // serialized member, not just the ones asserted.
            Assert.Equal(xml, ToXml(read));
        }

        [Fact]
        public void PromotionWithTablesComesBackEqualThroughCloneBySerialization()
        {
            MoreBuyMoreDiscountPromotion original = PromotionWithTables();

            MoreBuyMoreDiscountPromotion clone = original.CloneBySerialization();

            // The clone must hold its own table instance with equal contents, not share the
            // original's.
            Assert.NotSame(original.PriceTable, clone.PriceTable);
            Assert.Equal(original.PriceTable, clone.PriceTable);
            Assert.Equal(new[] { "a.png", "b.png" }, clone.ImageSets["list"]);
            Assert.Equal(ToXml(new List<PromotionBase> { original }), ToXml(new List<PromotionBase> { clone }));
        }
    }
}
