using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Iesi.Collections.Generic;
using Selnotec.DataStructure.Collections;
using Selnotec.Domain.Model.Promotions.RuleEngine;

namespace Selnotec.Domain.Model.Promotions
{
    /// <summary>
    /// 促销优惠的接口.
    /// </summary>
    /// <remarks>
    /// Promotion
    /// </remarks>
    [XmlInclude(typeof(PromotionBase))]
    [Serializable]
    public abstract class IPromotion
    {
        #region Properties

        /// <summary>
        /// 获取或设置促销ID
        /// </summary>
        public abstract String Id { get; set; }

        /// <summary>
        /// 获取或设置促销优惠的名字
        /// </summary>
        public abstract String Name { get; set; }

        /// <summary>
        /// 获取或设置促销优惠的图标地址
        /// </summary>
        public abstract String IconUrl { get; set; }

        /// <summary>
        /// 获取或设置优惠图标超链接地址
        /// </summary>
        public abstract String PromotionUrl { get; set; }

        /// <summary>
        /// 获取或设置优惠广告语 如：【全场满189   立减50元】
        /// </summary>
        public abstract string PreferentialMessage { get; set; }

        /// <summary>
        /// 对应于某个图片适用环境的图片地址集
        /// </summary>
        public abstract SerializableDictionary<string, List<string>> ImageSets { get; set; }

        /// <summary>
        /// 对应于某个文字适用环境的图片地址集
        /// </summary>
        public abstract SerializableDictionary<string, List<string>> MemoSets { get; set; }

        /// <summary>
        /// 获取或设置本优惠适于哪些渠道
        /// </summary>
        public abstract List<String> ForMediumIds { get; set; }

        /// <summary>
        /// 获取或设置优惠的优先级
        /// </summary>
        /// <value>优惠的优先级(数值越大优先级越高)</value>
        /// <remarks>(属性Priority)为优惠的优先级; 值越大,优先级越高 Priority property to set the Priority of the
        /// promotion. The higher the more preferential.</remarks>
        public abstract Int32 Priority { get; set; }

        /// <summary>
        /// 获取或设置优惠的介绍
        /// </summary>
        public abstract String Description { get; set; }

        /// <summary>
        /// 获取或设置优惠的开始时间
        /// </summary>
        public abstract DateTime StartTime { get; set; }

        /// <summary>
        /// 获取或设置优惠的结束时间
        /// </summary>
        public abstract DateTime EndTime { get; set; }

        /// <summary>
        /// No rule about visibility is held here; subclasses define what it controls.
        /// </summary>
        public abstract bool Visible { get; set; }

        #endregion

        /// <summary>
        /// 设置促销为激活状态
        /// </summary>
        public abstract void MakePromotionOnline();

        /// <summary>
        /// 设置促销为失效状态
        /// </summary>
        public abstract void MakePromotionOffLine();

        /// <summary>
        /// 是否在活动时间内
        /// </summary>
        public abstract Boolean IsOnline { get; }

        /// <summary>
        /// 是否在特定时间活动时间内
        /// </summary>
        public abstract Boolean IsOnlineWhen(DateTime time);

        /// <summary>
        /// 获取或设置是否允许与哪些特殊活动
        /// </summary>
        /// <value>定义哪些特殊是允许的(如果是Amazing则允许此优惠)</value>
        public abstract string AllowedSpecialOfferType { get; set; }

        /// <summary>
        /// 优惠是否应该被计算或规则引擎运算过,真为已经运算,否则为否
        /// </summary>
        public abstract Boolean IsEverOnline { get; }

        /// <summary>
        /// 是否允许与特殊商品参与活动(特指有属性IsSpecial的)
        /// </summary>
        /// <param name="product">要参与的商品集.</param>
        /// <returns></returns>
        public abstract bool isAllowWithSpecialOfferFor(Product product);

        /// <summary>
        /// Subclasses decide what is copied from the given promotion.
        /// </summary>
        public abstract void ChangeTo(IPromotion promotion);

        /// <summary>
        /// 是否是当前添加的商品相关的
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        public abstract bool IsRelatedProduct(Product product);

        /// <summary>
        /// 获取或设置优惠图标位置 0左 1上 2右 3下
        /// </summary>
        public abstract String PromotionUrlPosition { get; set; }
    }   
}
