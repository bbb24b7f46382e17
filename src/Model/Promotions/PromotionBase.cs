/*
 * The common base for promotions. It implements the IPromotion members: plain settings, an online
 * window set by the start and end times, the special-offer compatibility of products, and the
 * rules for replacing one promotion's settings with another's. A promotion counts as ever online
 * once its start time is set, and MakePromotionOnline does that only once. ChangeTo is the central
 * rule. It rejects a change of type, id or start time and, once the promotion has been online, a
 * change of end time or any narrowing of the allowed special-offer types or media ids. Only after
 * every check passes does it copy the shared fields; subclasses call it first and then handle
 * their own data.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Selnotec.DataStructure.Collections;
using Selnotec.Util.Extensions;

namespace Selnotec.Domain.Model.Promotions
{
    [Serializable]
    [XmlInclude(typeof(BuyAndPresentPromotion))]
    [XmlInclude(typeof(ReachAndPresentPromotion))]
    [XmlInclude(typeof(BuyAndDiscountPromotion))]
    [XmlInclude(typeof(PromotionInfo))]
    [XmlInclude(typeof(ReachAndDiscountPromotion))]
    [XmlInclude(typeof(BuyCustomSuitAndPresentPromotion))]
    [XmlInclude(typeof(ReachAndFreightFreePromotion))]
    [XmlInclude(typeof(MoreBuyMoreDiscountPromotion))]
    [XmlInclude(typeof(CustomSuitPromotion))]
    public abstract class PromotionBase : IPromotion
    {
        private string allowedSpecialOfferType;
        protected string description;
        protected DateTime endTime;
        protected string iconUrl;
        protected string id;
        protected SerializableDictionary<string, List<string>> imageSets;
        protected SerializableDictionary<string, List<string>> memoSets;
        protected string name;
        protected DateTime startTime;
        private List<string> forMediumIds;
        /// <summary>
        /// Visible starts true and priority starts at -1 until they are set.
        /// </summary>
        private bool visible = true;
        private int priority = -1;
        protected string promotionUrl;
        protected string promotionUrlPosition;
        protected string promotionMessage;

        public override string Id
        {
            get { return id; }
            set { id = value; }
        }

        public override string Name
        {
            get { return name; }
            set { name = value; }
        }

        public override string PromotionUrl
        {
            get { return promotionUrl; }
            set { promotionUrl = value; }
        }

        public override string PreferentialMessage
        {
            get { return promotionMessage; }
            set { promotionMessage = value; }
        }

        public override DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }

        public override DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public override SerializableDictionary<string, List<string>> MemoSets
        {
            // When memoSets is unset, each read returns a fresh empty dictionary that is not
            // stored, so additions to it do not persist; ImageSets behaves the same way.
            get { return memoSets ?? new SerializableDictionary<string, List<string>>(); }
            set { memoSets = value; }
        }

        public override string Description
        {
            get { return description; }
            set { description = value; }
        }

        public override string IconUrl
        {
            get { return iconUrl; }
            set { iconUrl = value; }
        }

        public override SerializableDictionary<string, List<string>> ImageSets
        {
            get { return imageSets ?? new SerializableDictionary<string, List<string>>(); }
            set { imageSets = value; }
        }

        public override List<string> ForMediumIds
        {
            // Unlike the two dictionaries, the media id list is created once and kept.
            get { return forMediumIds ?? (forMediumIds = new List<string>()); }
            set { forMediumIds = value; }
        }


        public override int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        public override bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        public override bool IsOnline
        {
            // Evaluated against the local clock through DateTime.Now.
            get { return IsOnlineWhen(DateTime.Now); }
        }

        public override string AllowedSpecialOfferType
        {
            get { return allowedSpecialOfferType; }
            set { allowedSpecialOfferType = value; }
        }

        public override string PromotionUrlPosition
        {
            get { return promotionUrlPosition; }
            set { promotionUrlPosition = value; }
        }

        public override bool IsEverOnline
        {
            // Only the start time is checked, so a promotion taken offline by MakePromotionOffLine
            // still counts as ever online.
            get { return startTime != DateTime.MinValue; }
        }

        public override void MakePromotionOnline()
        {
            // default(DateTime) is DateTime.MinValue, the same unset marker that IsEverOnline
            // uses; a second call always throws, even after MakePromotionOffLine.
            if (StartTime == default(DateTime))
            {
                startTime = DateTime.Now;
            }
            else
            {
                throw new CannotMakePromotionOnlineWitchAlreadyMadeOfflineException();
            }
        }

        public override void MakePromotionOffLine()
        {
            // Only endTime moves, so IsOnlineWhen turns false for later times while IsEverOnline
            // stays true.
            endTime = DateTime.Now;
        }

        public override bool IsOnlineWhen(DateTime time)
        {
            // MinValue is refused because it also marks an unset start time.
            if (time == DateTime.MinValue)
            {
                throw new ArgumentException(
                    "Time was not set for deciding online status of a promotion.", "time");
            }

            // Both bounds are inclusive; an endTime left at MinValue makes the result false for
            // every accepted time.
            return !(startTime == DateTime.MinValue) && (startTime <= time && endTime >= time);
        }

        public override bool isAllowWithSpecialOfferFor(Product product)
        {
            // An unset allowed list, or a product with no special offer type, never blocks the
            // product.
            if (string.IsNullOrEmpty(allowedSpecialOfferType) ||
                string.IsNullOrEmpty(product.SpecialOfferType))
            {
                return true;
            }
            else
            {
                SpecialOfferType allowedTypes = allowedSpecialOfferType.ToEnum<SpecialOfferType>();
                SpecialOfferType productOfferType = product.SpecialOfferType.ToEnum<SpecialOfferType>();

                //如果产品的特价类型里有任何一个需要淘汰的类型的话
                if (
                    (productOfferType & ~(SpecialOfferType.SpecialPromotion |
                                         SpecialOfferType.TimeLimited
                                         | SpecialOfferType.ShotInSize
                                         | SpecialOfferType.TimeAmountLimited
                                         | SpecialOfferType.MoneyPoint
                                         | SpecialOfferType.Clearance)) != 0
                    )
                {
                    // Drops every flag outside the six listed, keeping only the flags that are
                    // compared against the allowed list.
                    productOfferType &= (SpecialOfferType.SpecialPromotion
                                          | SpecialOfferType.TimeLimited
                                          | SpecialOfferType.ShotInSize
                                          | SpecialOfferType.TimeAmountLimited
                                          | SpecialOfferType.MoneyPoint
                                          | SpecialOfferType.Clearance);
                }
                // A product whose flags were all dropped is treated like a product with no special
                // offer.
                if (productOfferType == SpecialOfferType.None)
                {
                    return true;
                }
                // Every remaining product flag must be allowed: a product with
                // SpecialPromotion|Clearance passes when SpecialPromotion|Clearance|TimeLimited is
                // allowed, and fails when only SpecialPromotion is allowed.
                return (allowedTypes & productOfferType) == productOfferType;
            }
        }

        public override void ChangeTo(IPromotion promotion)
        {
            Type myType = GetType();
            Type promotionType = promotion.GetType();
            // The exact runtime type match is what lets subclasses cast promotion to their own
            // type after calling this method.
            if (promotionType != myType)
            {
                throw new CannotChangePromotionException(
                    string.Format("Can not change to different promotion type(from {0} to {1}).", myType, promotionType),
                    this, promotion);
            }
            // A promotion whose id is still null can adopt any id; once its id is set, the new id
            // must match it exactly.
            if (id != null && (promotion.Id == null || promotion.Id != Id))
            {
                throw new CannotChangePromotionException("Can not change promotion Id!", this, promotion);
            }
            // The start time must match exactly, whether or not the promotion has been online.
            if (cannotChangeStartTimeTo(promotion.StartTime))
            {
                throw new CannotChangePromotionException("Can not change start time!", this, promotion);
            }
            if (IsEverOnline)
            {
                if (cannotChangeEndTimeTo(promotion.EndTime))
                {
                    throw new CannotChangePromotionException(
                        "Can not change end time for onlined promotion!", this, promotion);
                }
                // Returns the flags dropped from the allowed list; an empty result means the new
                // list keeps every old flag.
                string removedItems = RemovedAllowedSpecialOfferTypes(AllowedSpecialOfferType,
                                                                      promotion.AllowedSpecialOfferType);
                if (!string.IsNullOrEmpty(removedItems))
                {
                    throw new CannotChangePromotionException(
                        string.Format(
                            "Can not remove allowed special offer types for onlined promotion!({0} has been removed)",
                            removedItems), this, promotion);
                }
            }
            // Runs after the other checks and may still throw, but it assigns only once its own
            // checks pass, so a rejected change leaves every field untouched.
            changeForMediumIds(promotion);
            StartTime = promotion.StartTime;
            EndTime = promotion.EndTime;
            AllowedSpecialOfferType = promotion.AllowedSpecialOfferType;
            Id = promotion.Id;
            Name = promotion.Name;
            Description = promotion.Description;
            IconUrl = promotion.IconUrl;
            // Read through the getters, so an unset dictionary on the other promotion arrives here
            // as a new empty one rather than null.
            ImageSets = promotion.ImageSets;
            MemoSets = promotion.MemoSets;
            Visible = promotion.Visible;
            PreferentialMessage = promotion.PreferentialMessage;
            PromotionUrl = promotion.PromotionUrl;
            PromotionUrlPosition = promotion.PromotionUrlPosition;
        }

        public override bool IsRelatedProduct(Product product)
        {
            return false;
        }

        /// <summary>
        /// Any difference counts, so ChangeTo can neither extend nor shorten the end time of an
        /// online promotion.
        /// </summary>
        private bool cannotChangeEndTimeTo(DateTime time)
        {
            return endTime != time;
        }

        private bool cannotChangeStartTimeTo(DateTime time)
        {
            return startTime != time;
        }


        /// <summary>
        /// Returns the flags that are in oldType but not in newType, as an enum string, or "" if
        /// none were removed. Example: old A|B, new B|C gives A. Both strings must parse as
        /// SpecialOfferType; an unset one means no restriction and is read as All.
        /// </summary>
        private static string RemovedAllowedSpecialOfferTypes(string oldType, string newType)
        {
            // Enum.Parse throws on text that is neither a SpecialOfferType name nor a value.
            var oldAllowedTypes = string.IsNullOrEmpty(oldType) ? SpecialOfferType.All : (SpecialOfferType) Enum.Parse(typeof (SpecialOfferType), oldType);
            var newAllowedTypes = string.IsNullOrEmpty(newType) ? SpecialOfferType.All : (SpecialOfferType) Enum.Parse(typeof (SpecialOfferType), newType);
            // XOR followed by AND with the old value leaves exactly old & ~new.
            var result = ((oldAllowedTypes ^ newAllowedTypes)
                          & oldAllowedTypes);
            if (result != SpecialOfferType.None)
            {
                return result.ToString();
            }
            return "";
        }

        /// <summary>
        /// Before the promotion has been online, or when the new list is empty, the new list
        /// replaces the old one without further checks. Otherwise the old list must be non-empty
        /// and every old id must still be present.
        /// </summary>
        private
            void changeForMediumIds(
            IPromotion newPromotion)
        {
            // An empty new list is always accepted, even online, and replaces the old one.
            if (!IsEverOnline || newPromotion.ForMediumIds.Count == 0)
            {
                forMediumIds = newPromotion.ForMediumIds;
            }
            else
            {
                if (ForMediumIds.Count == 0 && newPromotion.ForMediumIds.Count > 0)
                {
                    throw new CannotChangePromotionException(
                        "Can not change null MediumIds for onlined promotion!",
                        this, newPromotion);
                }

                // Hashed sets drop duplicate ids, so only membership matters here, not order or
                // repeats.
                var oldSet = new Iesi.Collections.Generic.HashedSet<string>(ForMediumIds);
                var newSet = new Iesi.Collections.Generic.HashedSet<string>(newPromotion.ForMediumIds);

                // Set difference: old {a, b} and new {b, c} leave {a}, which causes the throw.
                Iesi.Collections.Generic.Set<string> removedSet = oldSet - newSet;
                if (removedSet.Count > 0)
                {
                    throw new CannotChangePromotionException(
                        string.Format(
                            "Can not remove allowed MediumIds for onlined promotion!({0} has been removed)",
                            joinStrings(removedSet)), this, newPromotion);
                }
                forMediumIds = newPromotion.ForMediumIds;
            }
        }

        /// <summary>
        /// Appends each string with a comma and trims the trailing commas, so {a, b} gives "a,b"
        /// and an empty set gives an empty string.
        /// </summary>
        private static string joinStrings(IEnumerable<string> set)
        {
            string joined = "";
            foreach (var str in set)
            {
                joined += str + ",";
            }
            return joined.TrimEnd(',');
        }
    }
}
